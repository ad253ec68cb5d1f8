// Stand-in for the MELSALIO data acquisition framework: the factory a driver plug-in is loaded by.
namespace MELSALIO.DataAcquisition.Udf.Plugins
{
    using System;

    public abstract class DeviceFactory
    {
        private const int FrameworkVersion = 2;

        protected abstract int SupportedFrameworkVersion { get; }

        public abstract Device GetNewDeviceObject(int deviceId);

        /// <summary>
        /// The host's entry: refuses a driver built for another framework version.
        /// </summary>
        public Device CreateDevice(int deviceId)
        {
            if (this.SupportedFrameworkVersion != FrameworkVersion)
            {
                throw new NotSupportedException("The driver supports framework version " + this.SupportedFrameworkVersion + ", not " + FrameworkVersion + ".");
            }
            return this.GetNewDeviceObject(deviceId);
        }
    }
}
