/*
 * Plugs the IFL12 driver into the framework, reporting framework version 2 and creating a
 * DeviceIFL12 for each requested device id.
 */
namespace MELSALIO.DataAcquisition.DeviceDrivers.IFL12
{
    using MELSALIO.DataAcquisition.Udf.Plugins;

    public class FactoryIFL12 : DeviceFactory
    {
        protected override int SupportedFrameworkVersion
        {
            get
            {
                return 2;
            }
        }

        public override Device GetNewDeviceObject(int deviceId)
        {
            return new DeviceIFL12(deviceId);
        }
    }
}
