// Stand-in for the MELSALIO data acquisition framework: a driver's answers to the host. Each shows
// its status and value, so the host can print it.
namespace MELSALIO.DataAcquisition.Udf.Plugins
{
    public abstract class ResultFromPlugin
    {
        protected ResultFromPlugin(CompletionStatus status)
        {
            this.Status = status;
        }

        public CompletionStatus Status { get; }

        public bool IsOkay => this.Status == CompletionStatus.Okay;

        public override string ToString()
        {
            return this.Status.ToString();
        }
    }

    public class ResultFromPluginJustStatus : ResultFromPlugin
    {
        public ResultFromPluginJustStatus(CompletionStatus status) : base(status)
        {
        }
    }

    public class ResultFromPluginDouble : ResultFromPlugin
    {
        public ResultFromPluginDouble(CompletionStatus status, double value) : base(status)
        {
            this.Value = value;
        }

        public double Value { get; }

        public override string ToString()
        {
            return this.Status + " " + this.Value;
        }
    }

    public class ResultFromPluginBoolean : ResultFromPlugin
    {
        public ResultFromPluginBoolean(CompletionStatus status, bool value) : base(status)
        {
            this.Value = value;
        }

        public bool Value { get; }

        public override string ToString()
        {
            return this.Status + " " + this.Value;
        }
    }

    public class ResultFromPluginString : ResultFromPlugin
    {
        public ResultFromPluginString(string value) : base(CompletionStatus.Okay)
        {
            this.Value = value;
        }

        public string Value { get; }

        public override string ToString()
        {
            return this.Status + " " + this.Value;
        }
    }

    /// <summary>
    /// A log record; the host stores the cookie of the last record it receives for its log type.
    /// </summary>
    public abstract class ResultFromPluginRecord
    {
        protected ResultFromPluginRecord(int logType, ulong cookie)
        {
            this.LogType = logType;
            this.Cookie = cookie;
        }

        public int LogType { get; }

        public ulong Cookie { get; }
    }

    public class LogRecordEvent : ResultFromPluginRecord
    {
        private readonly string text;

        /// <param name="eventCode">22 for an event that comes ON, 38 for one that goes OFF.</param>
        public LogRecordEvent(Timestamp timestamp, ushort recordNumber, int logType, ulong cookie, uint eventCode, int reserved, string priority, string causeHandle, string causeValue, string effectHandle, string effectValue) : base(logType, cookie)
        {
            this.text = timestamp + " #" + recordNumber + " " + (eventCode == 22u ? "ON" : "OFF") + " priority " + priority + ", cause " + causeHandle + " \"" + causeValue + "\", effect " + effectHandle + " \"" + effectValue + "\"";
        }

        public override string ToString()
        {
            return this.text;
        }
    }

    public class ResultFromPluginLogPoll : ResultFromPlugin
    {
        public ResultFromPluginLogPoll(object configuration, int eventsMissed, ResultFromPluginRecord[] records) : base(CompletionStatus.Okay)
        {
            this.EventsMissed = eventsMissed;
            this.Records = records;
        }

        public int EventsMissed { get; }

        /// <summary>
        /// Null where the poll brought nothing.
        /// </summary>
        public ResultFromPluginRecord[] Records { get; }

        public override string ToString()
        {
            return this.Status + " " + (this.Records == null ? 0 : this.Records.Length) + " records, " + this.EventsMissed + " missed";
        }
    }
}
