// Stand-in for the MELSALIO data acquisition framework: what the host asks of a tag. A processor
// overrides what it does; the rest answer NOT_DONE_TAG_WRONG_FORMAT.
namespace MELSALIO.DataAcquisition.Udf.Plugins
{
    public abstract class TagProcessor
    {
        protected TagProcessor(string tag)
        {
            this.Tag = tag;
        }

        public string Tag { get; }

        public virtual ResultFromPlugin ReadValue(IDevice device)
        {
            return new ResultFromPluginJustStatus(CompletionStatus.NOT_DONE_TAG_WRONG_FORMAT);
        }

        public virtual ResultFromPlugin SynchronizeClock(IDevice device, string timeZoneId, bool inLocalTime, bool withDst, bool doNotExecute, string user, string password)
        {
            return new ResultFromPluginJustStatus(CompletionStatus.NOT_DONE_TAG_WRONG_FORMAT);
        }

        public virtual ResultFromPlugin ReadLabel(IDevice device, string tag, string deviceName)
        {
            return new ResultFromPluginJustStatus(CompletionStatus.NOT_DONE_TAG_WRONG_FORMAT);
        }

        public virtual ResultFromPlugin InitializeLogConfiguration(IDevice device)
        {
            return new ResultFromPluginJustStatus(CompletionStatus.NOT_DONE_TAG_WRONG_FORMAT);
        }

        public virtual ResultFromPlugin PollLog(IDevice device, int maxNumberOfEntries, bool doDownload)
        {
            return new ResultFromPluginJustStatus(CompletionStatus.NOT_DONE_TAG_WRONG_FORMAT);
        }
    }
}
