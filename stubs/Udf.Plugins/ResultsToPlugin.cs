// Stand-in for the MELSALIO data acquisition framework: the host's answers to a driver's requests.
namespace MELSALIO.DataAcquisition.Udf.Plugins
{
    using System.Collections.Generic;

    public class ResultToPlugin
    {
        public ResultToPlugin(CompletionStatus status)
        {
            this.Status = status;
        }

        public CompletionStatus Status { get; }

        public bool IsOkay => this.Status == CompletionStatus.Okay;
    }

    public class ResultToPluginRegisters : ResultToPlugin
    {
        public ResultToPluginRegisters(short[] value) : base(CompletionStatus.Okay)
        {
            this.Value = value;
        }

        public short[] Value { get; }
    }

    public class ResultToPluginStrings : ResultToPlugin
    {
        public ResultToPluginStrings(string[] value) : base(CompletionStatus.Okay)
        {
            this.Value = value;
        }

        public string[] Value { get; }
    }

    public class ResultToPluginCookies : ResultToPlugin
    {
        public ResultToPluginCookies(IDictionary<int, ulong> cookies) : base(CompletionStatus.Okay)
        {
            this.Cookies = cookies;
        }

        public IDictionary<int, ulong> Cookies { get; }
    }

    public class ResultToPluginNativeValues : ResultToPlugin
    {
        /// <param name="rawValue">an object[], a value per handle asked.</param>
        public ResultToPluginNativeValues(object rawValue) : base(CompletionStatus.Okay)
        {
            this.RawValue = rawValue;
        }

        public object RawValue { get; }
    }

    public class ResultSetToPlugin
    {
        public ResultSetToPlugin(ResultToPlugin[] responses)
        {
            this.Responses = responses;
        }

        public ResultToPlugin[] Responses { get; }
    }
}
