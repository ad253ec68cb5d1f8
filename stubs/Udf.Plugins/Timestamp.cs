// Stand-in for the MELSALIO data acquisition framework: the host's time-sync value and the
// timestamps a driver gives its log records.
namespace MELSALIO.DataAcquisition.Udf.Plugins
{
    using System;

    public class TimesyncInfo
    {
        private readonly DateTime? valueForDeviceClock;

        public TimesyncInfo(DateTime? valueForDeviceClock)
        {
            this.valueForDeviceClock = valueForDeviceClock;
        }

        /// <summary>
        /// The time the device clock should show now; null where the host has none.
        /// </summary>
        public DateTime? GetValueForDeviceClock()
        {
            return this.valueForDeviceClock;
        }
    }

    /// <summary>
    /// Keeps the numbers as the driver gives them, unchecked: a carry may leave day 32.
    /// </summary>
    public class Timestamp
    {
        private readonly string text;

        public Timestamp(TimesyncInfo syncInfo, int year, int month, int day, int hour, int minute, int second, int microsecond)
        {
            this.text = string.Format("{0:D4}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D6}", year, month, day, hour, minute, second, microsecond);
        }

        public override string ToString()
        {
            return this.text;
        }
    }
}
