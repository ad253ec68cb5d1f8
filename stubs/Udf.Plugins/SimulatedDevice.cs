// Stand-in for the MELSALIO host and the IFL12 it talks to over Modbus: answers a driver's requests
// for one device from a device file (the README gives its format), which holds the registers of a
// simulated IFL12 and the host's settings.
namespace MELSALIO.DataAcquisition.Udf.Plugins
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public class SimulatedDevice : IDevice
    {
        private readonly Dictionary<int, short> registers = new Dictionary<int, short>();
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>();
        private readonly Dictionary<int, ulong> cookies = new Dictionary<int, ulong>();

        public SimulatedDevice(Device device, string[] deviceFile)
        {
            this.Device = device;
            foreach (string item in deviceFile)
            {
                string line = item.Split('#')[0];
                int colon = line.IndexOf(':');
                int equals = line.IndexOf('=');
                if ((equals >= 0) && ((colon < 0) || (equals < colon)))
                {
                    this.settings[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
                else if (colon >= 0)
                {
                    int address = ParseNumber(line.Substring(0, colon));
                    string values = line.Substring(colon + 1).Trim();
                    IEnumerable<short> words = values.StartsWith("\"", StringComparison.Ordinal)
                        ? ToRegisters(values.Trim('"'))
                        : values.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(value => unchecked((short) ParseNumber(value)));
                    foreach (short word in words)
                    {
                        this.registers[address++] = word;
                    }
                }
            }
        }

        public Device Device { get; }

        /// <summary>
        /// The host keeps the cookie of the last record a poll brought, for the next poll.
        /// </summary>
        public void StoreCookie(int logType, ulong cookie)
        {
            this.cookies[logType] = cookie;
        }

        public ResultToPlugin Send(RequestFromPlugin request)
        {
            switch (request)
            {
                case RequestFromPluginModbusRead read:
                    if (!this.IsDefined(read.Address, read.Length))
                    {
                        return new ResultToPlugin(CompletionStatus.NOT_DONE_ID_NOT_VALID);
                    }
                    return new ResultToPluginRegisters(Enumerable.Range(read.Address, read.Length).Select(address => this.registers[address]).ToArray());
                case RequestFromPluginModbusWrite write:
                    if (!this.IsDefined(write.Address, write.Values.Length))
                    {
                        return new ResultToPlugin(CompletionStatus.NOT_DONE_ID_NOT_VALID);
                    }
                    for (int i = 0; i < write.Values.Length; i++)
                    {
                        this.registers[write.Address + i] = write.Values[i];
                    }
                    Console.WriteLine("device " + this.Device.DeviceId + ": wrote " + write.Address + ": " + string.Join(" ", write.Values));
                    return new ResultToPlugin(CompletionStatus.Okay);
                case RequestFromPluginInfoQuery query:
                    string[] names = query.Queries.Select(text => text.Substring("GET ".Length)).ToArray();
                    if (!names.All(this.settings.ContainsKey))
                    {
                        return new ResultToPlugin(CompletionStatus.NOT_DONE_ID_NOT_VALID);
                    }
                    return new ResultToPluginStrings(names.Select(name => this.settings[name]).ToArray());
                case RequestFromPluginNativeRead native:
                    if (!native.Handles.All(this.settings.ContainsKey))
                    {
                        return new ResultToPlugin(CompletionStatus.NOT_DONE_ID_NOT_VALID);
                    }
                    return new ResultToPluginNativeValues(native.Handles.Select(handle => ToNative(this.settings[handle])).ToArray());
                case RequestFromPluginLogInfo logInfo:
                    return new ResultToPluginCookies(this.cookies.Where(cookie => logInfo.LogTypes.Contains(cookie.Key)).ToDictionary(cookie => cookie.Key, cookie => cookie.Value));
                default:
                    throw new NotSupportedException(request.GetType().Name);
            }
        }

        public ResultSetToPlugin Send(RequestSetFromPlugin requests)
        {
            return new ResultSetToPlugin(requests.Requests.Select(request => this.Send(request)).ToArray());
        }

        /// <summary>
        /// The setting "clock" where the file has one, empty for a host with no time-sync value;
        /// else local time now.
        /// </summary>
        public TimesyncInfo GetTimesyncInfo()
        {
            string clock;
            if (!this.settings.TryGetValue("clock", out clock))
            {
                return new TimesyncInfo(DateTime.Now);
            }
            return new TimesyncInfo(clock.Length == 0 ? (DateTime?) null : DateTime.Parse(clock, CultureInfo.InvariantCulture));
        }

        private bool IsDefined(int address, int length)
        {
            return Enumerable.Range(address, length).All(this.registers.ContainsKey);
        }

        private static int ParseNumber(string text)
        {
            text = text.Trim();
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToInt32(text.Substring(2), 16) : int.Parse(text, CultureInfo.InvariantCulture);
        }

        private static IEnumerable<short> ToRegisters(string text)
        {
            for (int i = 0; i < text.Length; i += 2)
            {
                yield return (short) ((text[i] << 8) | (i + 1 < text.Length ? text[i + 1] : 0));
            }
        }

        private static object ToNative(string text)
        {
            int number;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? (object) number : text;
        }
    }
}
