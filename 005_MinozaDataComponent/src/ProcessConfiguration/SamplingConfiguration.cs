/*
 * Holds sampling settings: an acquisition rate kept in a shared property whose ValueChanged is
 * exposed as AcquisitionRateChanged, a publish rate, and a fixed flag for dropping cycles when a
 * FIFO is full. Clone runs only on the watcher's owning thread and copies fields shallowly, so a
 * clone shares the rate property and its subscribers with the source.
 */
using System;
using System.Collections.Generic;
using Minoza.DataComponent.ProcessConfiguration.Shared;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class SamplingConfiguration : ClearableBase, IConfiguration<SamplingConfiguration>
    {
        private readonly ThreadIdWatcher _watcher = new ThreadIdWatcher();
        
        /// <summary>
        /// Starts at 60, matching the PublishRate default set in the constructor.
        /// </summary>
        private readonly ISharedProperty<double> _acqRate = new SharedProperty<double>(60);
        public event Action<double> AcquisitionRateChanged
        {
            add => _acqRate.ValueChanged += value;
            remove => _acqRate.ValueChanged -= value;
        }
        public double AcquisitionRate
        {
            get => _acqRate.Value;
            set
            {
                // Zero and negative rates throw before the shared value is touched, so the stored
                // rate stays positive.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(AcquisitionRate), "Invalid negative or null sampling ratio.");
                }
                _acqRate.Value = value;
            }
        }
        /// <summary>
        /// Unlike AcquisitionRate, this has no range check and accepts any double.
        /// </summary>
        public double PublishRate { get; set; }

        /// <summary>
        /// Set once in the constructor; there is no setter.
        /// </summary>
        public bool DropCycleIfFifoFull { get; }

        public SamplingConfiguration(bool dropCycleIfFifoFull = false)
        {
            PublishRate = 60;
            DropCycleIfFifoFull = dropCycleIfFifoFull;
        }

        public SamplingConfiguration Clone()
        {
            ValidateThread();
            return MemberwiseClone() as SamplingConfiguration;
        }
        public ISerializableDescription GetDescription()
        {
            // SamplingConfiguration
            string typeName = nameof(SamplingConfiguration);
            
            var leaves = new Dictionary<string, IReadOnlyCollection<string>>()
            {
                {nameof(DropCycleIfFifoFull), new [] {$"{DropCycleIfFifoFull}"} },
                {nameof(AcquisitionRate), new [] {$"{AcquisitionRate}"} },
                {nameof(PublishRate), new [] {$"{PublishRate}"} },
            };
            return new SerializableDescription(typeName,leaves,null);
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
            if ( !_watcher.IsOwnedByCurrentThread() )
            {
                throw new InvalidOperationException("Caller thread must be the owner thread");
            }
        }
    }
}
