namespace MELSALIO.DataAcquisition.DeviceDrivers.IFL12.Tests
{
    using MELSALIO.DataAcquisition.Udf.Plugins;
    using Xunit;

    public class DeviceTests
    {
        private const string Clock = "clock = 2026-03-12 10:20:59";

        [Theory]
        [InlineData("PowerCycleCount", "TagProcessorClock")]
        [InlineData("clock", "TagProcessorClock")]
        [InlineData("Feeder_InsulationStatus_3", "TagProcessorStatus")]
        [InlineData("Label_InsulationStatus_3", "TagProcessorStatus")]
        [InlineData("Event Log", "TagProcessorEventLog")]
        [InlineData("Label_Resistance_3", "TagProcessorLabels")]
        [InlineData("Nothing", null)]
        public void Load_RoutesEachTagToItsProcessor(string tag, string processor)
        {
            Assert.Equal(processor, Host.Start().Tag(tag)?.GetType().Name);
        }

        [Fact]
        public void PowerCycleCount_ReadsTheCountAcrossBothWords()
        {
            SimulatedDevice host = Host.Start("0x7d5: 1 0");
            Assert.Equal("Okay 65536", host.Tag("PowerCycleCount").ReadValue(host).ToString());
        }

        [Theory]
        [InlineData("Sync", "0 5", false, false)]
        [InlineData("Sync", "0 5", true, true)]
        [InlineData("No sync", "0 5", true, false)]
        [InlineData("Sync", "0xFFFF 0xFFFF", true, false)]
        public void PowerCycleCount_SyncsTheClockAgainOnceSyncedAndTheCountChanges(string customProperty, string count, bool syncedBefore, bool resynced)
        {
            SimulatedDevice host = Host.Start("Nom.CustomProperty1 = " + customProperty, Clock, "0x133: 0 0 0 0", "0x7d5: " + count);
            if (syncedBefore)
            {
                host.Tag("clock").SynchronizeClock(host, null, true, false, false, null, null);
                host.Send(new RequestFromPluginModbusWrite(ModbusPrimaryDataType.SIGNED_INTEGER16, 0x133, new short[4]));
            }

            Assert.True(host.Tag("PowerCycleCount").ReadValue(host).IsOkay);
            Assert.Equal(resynced ? 26 : 0, host.Registers(0x133, 1)[0]);
        }

        [Fact]
        public void PowerCycleCount_FailedReadGivesItsStatus()
        {
            SimulatedDevice host = Host.Start();
            Assert.Equal(CompletionStatus.NOT_DONE_ID_NOT_VALID, host.Tag("PowerCycleCount").ReadValue(host).Status);
        }

        [Theory]
        [InlineData(false, new short[] { 26, 0x030C, 0x0A14, unchecked((short) 59000) })]
        [InlineData(true, new short[] { 0, 0, 0, 0 })]
        public void SynchronizeClock_WritesTheHostTimeIntoFourRegisters(bool doNotExecute, short[] clock)
        {
            SimulatedDevice host = Host.Start(Clock, "0x133: 0 0 0 0");
            Assert.True(host.Tag("clock").SynchronizeClock(host, null, true, false, doNotExecute, null, null).IsOkay);
            Assert.Equal(clock, host.Registers(0x133, 4));
        }

        [Theory]
        [InlineData("clock =", CompletionStatus.NOT_DONE_INTERNAL_ERROR)]
        [InlineData(Clock, CompletionStatus.NOT_DONE_ID_NOT_VALID)]
        public void SynchronizeClock_FailsWithoutATimeOrWithTheWrite(string clock, CompletionStatus status)
        {
            SimulatedDevice host = Host.Start(clock);
            Assert.Equal(status, host.Tag("clock").SynchronizeClock(host, null, true, false, false, null, null).Status);
        }

        [Theory]
        [InlineData("Feeder_InsulationStatus_3", "0 1", "Okay True")]
        [InlineData("Feeder_InsulationStatus_3", "0 8", "Okay True")]
        [InlineData("Feeder_InsulationStatus_3", "0 0", "Okay False")]
        [InlineData("Feeder_InsulationStatus_3", "0 4", "BadTag False")]
        [InlineData("Feeder_InsulationStatus", "0 1", "MissingTag")]
        public void InsulationStatus_ReadsTheChannelsAlarm(string tag, string value, string result)
        {
            SimulatedDevice host = Host.Start("1116: " + value);
            Assert.Equal(result, host.Tag(tag).ReadValue(host).ToString());
        }

        [Theory]
        [InlineData("Label_Resistance_1", "Okay Resistance@!!DeviceName!!_Feeder A")]
        [InlineData("Label_Resistance_2", "Okay Resistance@!!DeviceName!!_CHANNEL - 2")]
        [InlineData("Label_Resistance_x", "NOT_DONE_ID_NOT_VALID")]
        public void Labels_ReadTheChannelName(string tag, string result)
        {
            SimulatedDevice host = Host.Start("0x2af8: \"Feeder A          \"", "11030: \"                  \"");
            Assert.Equal(result, host.Tag(tag).ReadLabel(host, tag, "IFL12").ToString());
        }
    }
}
