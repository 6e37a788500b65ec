/*
 * Switches one pipeline's data flow on or off. PipelineType is fixed at construction, and Enable
 * reads and writes a SharedProperty whose ValueChanged event is exposed internally as
 * EnableChange.
 */
using System;
using WinUtil.Net.Threading;
using Minoza.DataComponent.ProcessConfiguration.Shared;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class DataFlowSwitchConfiguration : IConfiguration<DataFlowSwitchConfiguration>, ICloneable<DataFlowSwitchConfiguration>
    {
        private readonly ThreadIdWatcher _watcher = new ThreadIdWatcher();
        private ISharedProperty<bool> _enable;

        public bool Enable { get => _enable.Value; set => _enable.Value = value; }

        public PipelineType PipelineType { get; }

        internal event Action<bool> EnableChange { add => _enable.ValueChanged += value; remove => _enable.ValueChanged -= value; }

        public DataFlowSwitchConfiguration(PipelineType type, bool enableInitialValue)
        {
            _enable = new SharedProperty<bool>(enableInitialValue);
            PipelineType = type;
        }

        public DataFlowSwitchConfiguration Clone()
        {
            ValidateThread();
            // The memberwise copy keeps the same SharedProperty, so setting Enable on a clone also
            // changes the original and raises its EnableChange subscribers.
            return MemberwiseClone() as DataFlowSwitchConfiguration;
        }

        public ISerializableDescription GetDescription()
        {
            var name = $"{nameof(DataFlowSwitchConfiguration)}";
            // The EnableInitialValue entry holds the value Enable has when the description is
            // built.
            var dataItems = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IReadOnlyCollection<string>>
            {
                { "EnableInitialValue", new[] { $"{Enable}"} },
                { $"Pipeline Type", new[] { $"{PipelineType}"} }
            };

            return new SerializableDescription(
                name: name,
                dataItems: dataItems,
                dataItemSets: null);
        }

        public void Validate()
        {
        }

        public override string ToString()
        {
            return GetDescription().ToString();
        }

        private void ValidateThread()
        {
            // Clone throws InvalidOperationException unless the watcher reports the calling thread
            // as its owner.
            if (_watcher.IsOwnedByCurrentThread() == false)
            {
                throw new InvalidOperationException("Caller thread must be the owner thread");
            }
        }
    }
}
