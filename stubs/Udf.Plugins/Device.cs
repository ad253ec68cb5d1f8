// Stand-in for the MELSALIO data acquisition framework: the driver's object for one device.
namespace MELSALIO.DataAcquisition.Udf.Plugins
{
    using System.Collections.Generic;

    public abstract class Device
    {
        private readonly Dictionary<string, TagProcessor> tagProcessors = new Dictionary<string, TagProcessor>();

        protected Device(int deviceId)
        {
            this.DeviceId = deviceId;
        }

        public int DeviceId { get; }

        public virtual void InitializeBatch()
        {
        }

        protected abstract TagProcessor GetNewTagProcessor(string tag);

        /// <summary>
        /// The host's entry: the tag's processor, made once per tag; null where the driver has none.
        /// </summary>
        public TagProcessor GetTagProcessor(string tag)
        {
            TagProcessor processor;
            if (!this.tagProcessors.TryGetValue(tag, out processor))
            {
                processor = this.GetNewTagProcessor(tag);
                this.tagProcessors[tag] = processor;
            }
            return processor;
        }
    }
}
