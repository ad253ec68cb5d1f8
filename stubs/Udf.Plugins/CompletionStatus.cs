// Stand-in for the MELSALIO data acquisition framework: the statuses the driver answers with.
namespace MELSALIO.DataAcquisition.Udf.Plugins
{
    public enum CompletionStatus
    {
        Okay,
        OK = Okay,
        BadTag,
        MissingTag,
        Untranslated,
        NOT_DONE_TAG_WRONG_FORMAT,
        NOT_DONE_INTERNAL_ERROR,
        NOT_DONE_ID_NOT_VALID
    }
}
