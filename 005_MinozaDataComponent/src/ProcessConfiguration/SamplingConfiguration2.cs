/*
 * Holds publishing parameters for sampling and a fixed flag for dropping cycles when a FIFO is
 * full. The parameters are a PublishParam value (minimum and maximum publish frequency plus a
 * ratio) kept in a shared property whose change event is exposed as PublishParamsChanged. The
 * Params setter rejects any non-positive field before storing the value. GetDescription nests the
 * parameters' own description as a branch next to the flag leaf. Clone copies fields shallowly on
 * the owning thread, so a clone shares the parameter property and its subscribers.
 */
using System;
using System.Collections.Generic;
using Minoza.DataComponent.ProcessConfiguration.Shared;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class SamplingConfiguration2 : ClearableBase, IConfiguration<SamplingConfiguration2>
    {
        private readonly ThreadIdWatcher _watcher = new ThreadIdWatcher();
        /// <summary>
        /// The default PublishParam(1) gives a minimum frequency of 1, a ratio of 1 and a maximum
        /// of double.MaxValue.
        /// </summary>
        private ISharedProperty<PublishParam> _publishParam = new SharedProperty<PublishParam>(new PublishParam(1));

        public event Action<PublishParam> PublishParamsChanged
        {
            add => _publishParam.ValueChanged += value;
            remove => _publishParam.ValueChanged -= value;
        }
        
        public PublishParam Params
        {
            get => _publishParam.Value;
            set
            {
                // PublishParam is a struct, so the getter returns a copy; changing one field means
                // assigning a whole new value, and that assignment runs these checks.
                if ( value.MinimumPublishFrequency <= 0 )
                {
                    throw new ArgumentOutOfRangeException(nameof(value.MinimumPublishFrequency), "Invalid negative or null MinimumPublishFrequency.");
                }
                if (value.Ratio <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value.Ratio), "Invalid negative or null sampling ratio.");
                }

                if ( value.MaximumPublishFrequency <= 0 )
                {
                    throw new ArgumentOutOfRangeException(nameof(value.MaximumPublishFrequency), "Invalid negative or null MaximumPublishFrequency.");
                }
                
                _publishParam.Value = value;
            }
        }

        public bool DropCycleIfFifoFull { get; }

        public SamplingConfiguration2(bool dropCycleIfFifoFull = false)
        {
            DropCycleIfFifoFull = dropCycleIfFifoFull;
        }

        public SamplingConfiguration2 Clone()
        {
            ValidateThread();
            return MemberwiseClone() as SamplingConfiguration2;
        }
        public ISerializableDescription GetDescription()
        {
            string typeName = nameof(SamplingConfiguration2);
            
            var leaves = new Dictionary<string, IReadOnlyCollection<string>>()
            {
                {nameof(DropCycleIfFifoFull), new [] {$"{DropCycleIfFifoFull}"} }
            };

            // Params is read once here, and that copy's description becomes the only branch.
            var branches = new[]{ Params.GetDescription() };

            return new SerializableDescription(typeName,leaves,branches);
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
        
        public struct PublishParam
        {
            public double MinimumPublishFrequency { get; set; }
            public double Ratio { get; set; }
            public double MaximumPublishFrequency { get; set; }

            /// <summary>
            /// Builds a ±10% frequency band around publishFrequency; for example, 100 gives a
            /// minimum of 90 and a maximum of about 110. A non-positive publishFrequency yields
            /// non-positive bounds, which the Params setter rejects.
            /// </summary>
            public PublishParam(double publishFrequency, double ratio)
            {
                MinimumPublishFrequency = publishFrequency * 0.90;
                Ratio = ratio;
                MaximumPublishFrequency = publishFrequency * 1.10;
            }

            /// <summary>
            /// Internal; used for the default parameters, where the minimum is 1 and the maximum is
            /// double.MaxValue.
            /// </summary>
            internal PublishParam(double ratio)
            {
                MinimumPublishFrequency = 1;
                Ratio = ratio;
                MaximumPublishFrequency = double.MaxValue;
            }
            
            public ISerializableDescription GetDescription()
            {
                string typeName = nameof(PublishParam);
                
                var leaves = new Dictionary<string, IReadOnlyCollection<string>>()
                {
                    {nameof(MinimumPublishFrequency), new [] {$"{MinimumPublishFrequency}"} },
                    {nameof(Ratio), new [] {$"{Ratio}"} },
                    {nameof(MaximumPublishFrequency), new [] {$"{MaximumPublishFrequency}"} }
                };

                return new SerializableDescription(typeName,leaves, null);
            }

        }
    }
}
