/*
 * Holds the scan axis and index axis position filters. Each is a SharedProperty that starts at
 * AcceptAll and raises an internal callback event when its value changes. Validate accepts any
 * value.
 */
using System;
using WinUtil.Net.Threading;
using Minoza.DataComponent.ProcessConfiguration.Shared;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class PositionFilterConfiguration : IConfiguration<PositionFilterConfiguration>, ICloneable<PositionFilterConfiguration>
    {
        private readonly ThreadIdWatcher _watcher = new ThreadIdWatcher();
        private readonly SharedProperty<long> _scanAxisFilter = new SharedProperty<long>(AcceptAll);
        private readonly SharedProperty<long> _indexAxisFilter = new SharedProperty<long>(AcceptAll);
        
        /// <summary>
        /// The initial value of both filters. As long.MinValue, it is the smallest value a filter
        /// can hold.
        /// </summary>
        public const long AcceptAll = long.MinValue;

        public long ScanAxisFilter { get => _scanAxisFilter.Value; set => _scanAxisFilter.Value = value; }
        public long IndexAxisFilter { get => _indexAxisFilter.Value; set => _indexAxisFilter.Value = value; }

        internal event Action<long> ScanAxisFilterCallback { add => _scanAxisFilter.ValueChanged += value; remove => _scanAxisFilter.ValueChanged -= value; }
        internal event Action<long> IndexAxisFilterCallback { add => _indexAxisFilter.ValueChanged += value; remove => _indexAxisFilter.ValueChanged -= value; }

        public PositionFilterConfiguration Clone()
        {
            ValidateThread();
            // The memberwise copy shares both SharedProperty instances and the watcher, so filter
            // changes made on a clone also apply to the original and raise its subscribers.
            return MemberwiseClone() as PositionFilterConfiguration;
        }

        public ISerializableDescription GetDescription()
        {
            var name = $"{nameof(PositionFilterConfiguration)}";
            // The InitialValue keys hold the filters' values at the time of the call.
            var dataItems = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IReadOnlyCollection<string>>
            {
                { "ScanAxisFilterInitialValue", new[] { $"{ScanAxisFilter}"} },
                { "IndexAxisFilterInitialValue", new[] { $"{IndexAxisFilter}"} },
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
            // Clone throws InvalidOperationException on any thread other than the one the watcher
            // reports as its owner.
            if (_watcher.IsOwnedByCurrentThread() == false)
            {
                throw new InvalidOperationException("Caller thread must be the owner thread");
            }
        }
    }
}
