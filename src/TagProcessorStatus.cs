using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using MELSALIO.DataAcquisition.Udf.Plugins;

namespace MELSALIO.DataAcquisition.DeviceDrivers.IFL12
{
    public class TagProcessorStatus : TagProcessor
    {
        #region Constants
        /// <summary>
        /// Each channel's status occupies two registers, read together as one 32-bit value. This
        /// sets both the read length and the spacing between channels.
        /// </summary>
        private const ushort Length = 2;
        private const ushort NotAvailable = 32768;
        private const ushort AlarmStatusAddress = 1110;
        #endregion

        /// <summary>
        /// Constructs a typed tag used for obtaining the status of an input/insulation alarm.
        /// </summary>
        /// <param name="tag">Tag's Id corresponds to an entry in the Pipeline Script.</param>
        public TagProcessorStatus(String tag) : base(tag)
        { }

        #region Implementations
        /// <summary>
        /// Reads the value from plugin.
        /// </summary>
        /// <param name="device">that contains device data and required by plugin to read data from.</param>
        /// <returns>Status of current alarm input/insulation</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "", Justification = "UDF core library guarantees, device data is not going to be null")]
        public override ResultFromPlugin ReadValue(IDevice device)
        {
            // 1. Get status address
            ushort statusAddress = GetStatusAddress(Tag);
            // 0 signals a tag without a numeric channel suffix. Channel 0 itself maps to 1110, not
            // 0.
            if (statusAddress == 0)
            {
                return new ResultFromPluginJustStatus(CompletionStatus.MissingTag);
            }

            // 2. Send request to device
            ResultToPlugin results = device.Send(new RequestFromPluginModbusRead(statusAddress, Length));

            if (!results.IsOkay)
            {
                return new ResultFromPluginJustStatus(results.Status);
            }

            // 3. Get Data Block from the results received form device
            UInt32 singleValue = ModbusUtilities.GetUInt32((results as ResultToPluginRegisters).Value, 0);

            // 4. Get status value from block
            return GetRegisterStatus(Tag, singleValue);          
        }

        /// <summary>
        /// Get the register status from received value.
        /// </summary>
        /// <param name="tag">Tag that determines the type of status to interpret from the value of the register.</param>
        /// <param name="value">register value.</param>
        /// <returns>returns the value present in the register.</returns>
        public static ResultFromPluginBoolean GetRegisterStatus(string tag, UInt32 value)
        {
            if (String.IsNullOrEmpty(tag))
            {
                return (new ResultFromPluginBoolean(CompletionStatus.MissingTag, false));
            }

            if (tag.Contains("InsulationStatus"))
            {
                // If any of the following bits are set (1,8) then insulation alarm is active
                if ((value & 0x0000001) == 0x0000001 || // Bit 1 set
                    (value & 0x0000008) == 0x0000008)   // Bit 4 set
                {
                    return new ResultFromPluginBoolean(CompletionStatus.Okay, true);
                }

                // If no bits are set then insulation alarm is inactive
                if (value == 0x0000000) // No bits are set
                {
                    return new ResultFromPluginBoolean(CompletionStatus.Okay, false);
                }

                // If it reaches here it cannot be interpreted as insulation status value so Bad Tag reported.
                //see BUG #7161: Input Status and Insulation Status need to be handled correctly 
                return new ResultFromPluginBoolean(CompletionStatus.BadTag, false);
            }

            // If it reaches here it cannot be interpreted as status value so Bad Tag reported.
            return new ResultFromPluginBoolean(CompletionStatus.BadTag, false);
        }

        /// <summary>
        /// Computes the Status Register Address based on the Input Tag Name
        /// </summary>
        /// <param name="tag">Tag used for reading a specific Registers Value</param>
        /// <returns>Modbus Input Status Address else 0 if the channel cannot be read from the Tag</returns>
        public static ushort GetStatusAddress(string tag)
        {
            if (String.IsNullOrEmpty(tag))
            {
                return 0;
            }

            int channel;
           
            // The channel is the number after the last underscore. For example,
            // "X_InsulationStatus_3" gives 1110 + 3 * 2 = 1116. A tag without an underscore is
            // parsed whole.
            if (Int32.TryParse(tag.Split(new char[] { '_' }).LastOrDefault(), out channel))
            {
                return (ushort)(AlarmStatusAddress + (channel * Length));
            }

            // Could not retrieve the Current Channel Number from the Tag String
            return 0;
        }
        #endregion
    }
}
