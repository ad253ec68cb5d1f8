namespace MELSALIO.DataAcquisition.DeviceDrivers.IFL12.Tests
{
    using MELSALIO.DataAcquisition.Udf.Plugins;

    /// <summary>
    /// Loads the driver as the host does: device 1 through FactoryIFL12, on a simulated IFL12 with
    /// the given device file lines.
    /// </summary>
    internal static class Host
    {
        internal static SimulatedDevice Start(params string[] deviceFile)
        {
            Device device = new FactoryIFL12().CreateDevice(1);
            device.InitializeBatch();
            return new SimulatedDevice(device, deviceFile);
        }

        internal static TagProcessor Tag(this SimulatedDevice host, string tag)
        {
            return host.Device.GetTagProcessor(tag);
        }

        internal static short[] Registers(this SimulatedDevice host, ushort address, ushort length)
        {
            return ((ResultToPluginRegisters) host.Send(new RequestFromPluginModbusRead(address, length))).Value;
        }
    }
}
