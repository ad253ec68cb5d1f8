/*
 * Reads the device's power-cycle counter over Modbus and writes the device clock, re-syncing the
 * clock when the counter changes after a first sync. ReadValue reads the counter and, on a change,
 * calls PerformCustomTimeSync, which checks an info query and then calls SynchronizeClock. The
 * cached count on DeviceIFL12 is updated only when that sync succeeds.
 */
namespace MELSALIO.DataAcquisition.DeviceDrivers.IFL12
{
    using MELSALIO.DataAcquisition.Udf.Plugins;
    using System;
    using System.Diagnostics.CodeAnalysis;

    public class TagProcessorClock : TagProcessor
    {
        public TagProcessorClock(string tag) : base(tag)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="0")]
        public override ResultFromPlugin ReadValue(IDevice device)
        {
            ResultToPlugin response;
            // Only PowerCycleCount is read here; the "clock" tag, which DeviceIFL12 also routes to
            // this class, gets NOT_DONE_TAG_WRONG_FORMAT.
            if (base.Tag == "PowerCycleCount")
            {
                response = device.Send(new RequestFromPluginModbusRead(DeviceIFL12.PowerCycleCountAddress, 2));
            }
            else
            {
                return new ResultFromPluginJustStatus(CompletionStatus.NOT_DONE_TAG_WRONG_FORMAT);
            }
            if (!response.IsOkay)
            {
                return new ResultFromPluginJustStatus(response.Status);
            }
            uint powerCycleCount = ModbusUtilities.GetUInt32(((ResultToPluginRegisters) response).Value, 0);
            // A count of uint.MaxValue is skipped, and no resync happens before the first
            // successful sync. If the sync fails the cache keeps the old count, so the next read
            // tries again; the count is returned either way.
            if ((powerCycleCount != uint.MaxValue) && (powerCycleCount != ((DeviceIFL12) device.Device).PowerCycleCount) && ((DeviceIFL12) device.Device).IsTimesyncPerformed && this.PerformCustomTimeSync(device))
            {
                ((DeviceIFL12) device.Device).PowerCycleCount = powerCycleCount;
            }
            return new ResultFromPluginDouble(CompletionStatus.OK, powerCycleCount);
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private bool PerformCustomTimeSync(IDevice device)
        {
            ResultSetToPlugin responses = device.Send(new RequestSetFromPlugin(new RequestFromPlugin[] { new RequestFromPluginInfoQuery(new string[] { "GET Nom.CustomProperty1" }) }));
            // Sync is skipped when the response set or its list is null, when the query fails, or
            // when the first returned string contains "No".
            return (((responses != null) && (responses.Responses != null)) && (responses.Responses[0].IsOkay && !((ResultToPluginStrings) responses.Responses[0]).Value[0].ToString().Contains("No")) && SynchronizeClock(device, null, true, false, false, null, null).IsOkay);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="0")]
        public override ResultFromPlugin SynchronizeClock(IDevice device, string timeZoneId, bool inLocalTime, bool withDst, bool doNotExecute, string user, string password)
        {
            short[] values = new short[4];
            DateTime? valueForDeviceClock = device.GetTimesyncInfo().GetValueForDeviceClock();
            if (!valueForDeviceClock.HasValue)
            {
                return new ResultFromPluginJustStatus(CompletionStatus.NOT_DONE_INTERNAL_ERROR);
            }
            DateTime time = valueForDeviceClock.Value;
            // Packs the time into four 16-bit registers: two-digit year, month*256+day,
            // hour*256+minute, and seconds in milliseconds. For example, month 3 and day 15 give
            // 783, and 13:45:30 gives 3373 and 30000.
            values[0] = (short) (time.Year % 100);
            values[1] = (short) time.Month;
            values[1] = (short) ((values[1] << 8) + time.Day);
            values[2] = (short) ((time.Hour << 8) + time.Minute);
            values[3] = (short) (time.Second * 1000);
            // With doNotExecute the values are built but nothing is sent, and IsTimesyncPerformed
            // is left unchanged.
            if (doNotExecute)
            {
                return new ResultFromPluginJustStatus(CompletionStatus.OK);
            }
            ResultToPlugin response = device.Send(new RequestFromPluginModbusWrite(ModbusPrimaryDataType.SIGNED_INTEGER16, DeviceIFL12.DeviceClockAddress, values));
            if (!response.IsOkay)
            {
                return new ResultFromPluginJustStatus(response.Status);
            }
            ((DeviceIFL12) device.Device).IsTimesyncPerformed = true;
            return new ResultFromPluginJustStatus(response.Status);
        }
    }
}
