/*
 * Represents one IFL12 device for the plugin framework. It picks a tag processor for each tag name
 * and holds per-device state that those processors read and update: whether a clock sync has
 * succeeded, and the last power-cycle count seen.
 */
namespace MELSALIO.DataAcquisition.DeviceDrivers.IFL12
{
    using MELSALIO.DataAcquisition.Udf.Plugins;
    using System;
    using System.Diagnostics.CodeAnalysis;

    public class DeviceIFL12 : Device
    {
        public const short NotAvailableValue = -32768;
        public const int DeviceClockAddress = 0x133;
        public const int PowerCycleCountAddress = 0x7d5;

        public DeviceIFL12(int deviceId) : base(deviceId)
        {
            this.PollingIntervalTicks = 0;
        }

        public override void InitializeBatch()
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="0")]
        protected override TagProcessor GetNewTagProcessor(string tag)
        {
            // The checks run in this order, so the exact names win over the substring and prefix
            // tests below; a tag matching none of them yields null.
            if ((tag == "clock") || (tag == "PowerCycleCount"))
            {
                return new TagProcessorClock(tag);
            }
            if (tag.Contains("InsulationStatus"))
            {
                return new TagProcessorStatus(tag);
            }
            if (tag == "Event Log")
            {
                return new TagProcessorEventLog(tag);
            }
            if (tag.StartsWith("Label_", StringComparison.Ordinal))
            {
                return TagProcessorLabels.GetProcessor();
            }
            return null;
        }

        public long PollingIntervalTicks { get; set; }

        public long LastEventPollingTime { get; set; }

        /// <summary>
        /// Set by TagProcessorClock.SynchronizeClock after a successful clock write; until then a
        /// power-cycle change triggers no resync.
        /// </summary>
        public bool IsTimesyncPerformed { get; set; }

        public uint PowerCycleCount { get; set; }
    }
}
