// Stand-in for the MELSALIO data acquisition framework: the host's side of one device, through
// which the driver sends its requests.
namespace MELSALIO.DataAcquisition.Udf.Plugins
{
    public interface IDevice
    {
        Device Device { get; }

        ResultToPlugin Send(RequestFromPlugin request);

        ResultSetToPlugin Send(RequestSetFromPlugin requests);

        TimesyncInfo GetTimesyncInfo();
    }
}
