// The host's part, and no more: loads the driver through FactoryIFL12, gives it device 1 on the
// simulated IFL12 of a device file, and runs each op on its tag.
namespace MELSALIO.DataAcquisition.DeviceDrivers.IFL12.Example
{
    using MELSALIO.DataAcquisition.Udf.Plugins;
    using System;
    using System.IO;
    using System.Linq;

    public static class Program
    {
        /// <summary>
        /// Usage: &lt;device file&gt; &lt;op&gt;..., each op read:&lt;tag&gt;, sync:&lt;tag&gt;, label:&lt;tag&gt; or log:&lt;tag&gt;.
        /// </summary>
        public static void Main(string[] args)
        {
            Device device = new FactoryIFL12().CreateDevice(1);
            SimulatedDevice host = new SimulatedDevice(device, File.ReadAllLines(args[0]));
            device.InitializeBatch();
            foreach (string op in args.Skip(1))
            {
                int colon = op.IndexOf(':');
                string tag = op.Substring(colon + 1);
                TagProcessor processor = device.GetTagProcessor(tag);
                if (processor == null)
                {
                    Console.WriteLine(op + ": the driver has no processor for tag " + tag);
                    continue;
                }
                switch (colon < 0 ? string.Empty : op.Substring(0, colon))
                {
                    case "read":
                        Console.WriteLine(op + ": " + processor.ReadValue(host));
                        break;
                    case "sync":
                        Console.WriteLine(op + ": " + processor.SynchronizeClock(host, null, true, false, false, null, null));
                        break;
                    case "label":
                        Console.WriteLine(op + ": " + processor.ReadLabel(host, tag, "IFL12"));
                        break;
                    case "log":
                        PollLog(host, processor, op);
                        break;
                    default:
                        Console.WriteLine(op + ": unknown op; use read:, sync:, label: or log: before the tag");
                        break;
                }
            }
        }

        /// <summary>
        /// Polls the log and keeps the cookie of the last record received, as the host does.
        /// </summary>
        private static void PollLog(SimulatedDevice host, TagProcessor processor, string op)
        {
            ResultFromPlugin result = processor.InitializeLogConfiguration(host);
            if (result.IsOkay)
            {
                result = processor.PollLog(host, 60, true);
            }
            Console.WriteLine(op + ": " + result);
            ResultFromPluginRecord[] records = (result as ResultFromPluginLogPoll)?.Records ?? new ResultFromPluginRecord[0];
            foreach (ResultFromPluginRecord record in records)
            {
                Console.WriteLine("  " + record);
            }
            if (records.Length > 0)
            {
                host.StoreCookie(records.Last().LogType, records.Last().Cookie);
            }
        }
    }
}
