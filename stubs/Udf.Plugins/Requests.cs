// Stand-in for the MELSALIO data acquisition framework: the requests a driver hands to the host.
namespace MELSALIO.DataAcquisition.Udf.Plugins
{
    public enum ModbusPrimaryDataType
    {
        SIGNED_INTEGER16
    }

    public abstract class RequestFromPlugin
    {
    }

    public class RequestFromPluginModbusRead : RequestFromPlugin
    {
        public RequestFromPluginModbusRead(ushort address, ushort length)
        {
            this.Address = address;
            this.Length = length;
        }

        public ushort Address { get; }

        public ushort Length { get; }
    }

    public class RequestFromPluginModbusWrite : RequestFromPlugin
    {
        public RequestFromPluginModbusWrite(ModbusPrimaryDataType dataType, ushort address, short[] values)
        {
            this.Address = address;
            this.Values = values;
        }

        public ushort Address { get; }

        public short[] Values { get; }
    }

    /// <summary>
    /// Asks for host settings, each query "GET name".
    /// </summary>
    public class RequestFromPluginInfoQuery : RequestFromPlugin
    {
        public RequestFromPluginInfoQuery(string[] queries)
        {
            this.Queries = queries;
        }

        public string[] Queries { get; }
    }

    public class RequestFromPluginNativeRead : RequestFromPlugin
    {
        public RequestFromPluginNativeRead(string[] handles)
        {
            this.Handles = handles;
        }

        public string[] Handles { get; }
    }

    /// <summary>
    /// Asks for the cookies the host stored for the given log types.
    /// </summary>
    public class RequestFromPluginLogInfo : RequestFromPlugin
    {
        public RequestFromPluginLogInfo(object options, int[] logTypes)
        {
            this.LogTypes = logTypes;
        }

        public int[] LogTypes { get; }
    }

    public class RequestSetFromPlugin
    {
        public RequestSetFromPlugin(RequestFromPlugin[] requests)
        {
            this.Requests = requests;
        }

        public RequestFromPlugin[] Requests { get; }
    }
}
