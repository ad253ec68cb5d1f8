/*
 * Builds channel labels from names stored on the device: ReadLabel takes the channel number from
 * the tag, reads that channel's name registers and returns a label string. A single shared
 * instance, created on the first call to GetProcessor, serves every Label_ tag.
 */
namespace MELSALIO.DataAcquisition.DeviceDrivers.IFL12
{
    using MELSALIO.DataAcquisition.Udf.Plugins;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    internal class TagProcessorLabels : TagProcessor
    {
        private static TagProcessorLabels s_me;
        private static ushort ChannelNameStartAddress = 0x2af8;
        private static ushort Dif_BetweenNameAddress = 30;

        private TagProcessorLabels() : base(string.Empty)
        {
        }

        internal static TagProcessor GetProcessor()
        {
            if (s_me == null)
            {
                s_me = new TagProcessorLabels();
            }
            return s_me;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="0"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="1")]
        public override ResultFromPlugin ReadLabel(IDevice device, string tag, string deviceName)
        {
            if (string.IsNullOrEmpty(tag))
            {
                return new ResultFromPluginBoolean(CompletionStatus.NOT_DONE_TAG_WRONG_FORMAT, false);
            }
            string[] parts = tag.Split(new char[] { '_' });
            int channel;
            // A tag whose last '_' segment is not an integer returns NOT_DONE_ID_NOT_VALID.
            if (int.TryParse(parts.Last(), out channel))
            {
                // Channel n starts (n-1)*30 registers after 0x2af8, so channel 1 reads at 0x2af8
                // and channel 3 reads at 0x2af8+60.
                ushort nameAddress = (ushort) ((ChannelNameStartAddress + (channel * Dif_BetweenNameAddress)) - Dif_BetweenNameAddress);
                ResultToPlugin response = device.Send(new RequestFromPluginModbusRead(nameAddress, 9));
                if (!response.IsOkay)
                {
                    return new ResultFromPluginJustStatus(response.Status);
                }
                string ascii = ModbusUtilities.GetAscii(((ResultToPluginRegisters)response).Value, true).Trim();
                // The label is the tag's second '_' segment, then the literal text
                // @!!DeviceName!!_, then the trimmed name. For example, Label_Voltage_3 gives
                // Voltage@!!DeviceName!!_ followed by the name, and an empty name falls back to
                // CHANNEL - 3.
                if (!string.IsNullOrEmpty(ascii))
                {
                    return new ResultFromPluginString(parts[1] + "@!!DeviceName!!_" + ascii);
                }
                return new ResultFromPluginString(parts[1] + "@!!DeviceName!!_CHANNEL - " + channel);
            }
            return new ResultFromPluginJustStatus(CompletionStatus.NOT_DONE_ID_NOT_VALID);
        }
    }
}
