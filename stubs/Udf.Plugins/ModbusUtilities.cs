// Stand-in for the MELSALIO data acquisition framework: conversions of Modbus registers, high word
// first.
namespace MELSALIO.DataAcquisition.Udf.Plugins
{
    using System;
    using System.Text;

    public static class ModbusUtilities
    {
        public static uint GetUInt32(short[] values, int index)
        {
            return ((uint) (ushort) values[index] << 16) | (ushort) values[index + 1];
        }

        public static uint GetUInt32(ushort[] values, int index)
        {
            return ((uint) values[index] << 16) | values[index + 1];
        }

        public static ushort GetUInt16(short[] values, int index)
        {
            return (ushort) values[index];
        }

        /// <summary>
        /// The IEEE-754 single in two registers.
        /// </summary>
        public static float GetFloat(ushort[] values, int index)
        {
            return BitConverter.Int32BitsToSingle((int) GetUInt32(values, index));
        }

        /// <summary>
        /// Two characters to a register, the high byte first where highByteFirst is set; NULs are
        /// dropped.
        /// </summary>
        public static string GetAscii(short[] values, bool highByteFirst)
        {
            StringBuilder text = new StringBuilder();
            foreach (short value in values)
            {
                char high = (char) ((ushort) value >> 8);
                char low = (char) (value & 0xff);
                text.Append(highByteFirst ? high : low).Append(highByteFirst ? low : high);
            }
            return text.Replace("\0", string.Empty).ToString();
        }
    }
}
