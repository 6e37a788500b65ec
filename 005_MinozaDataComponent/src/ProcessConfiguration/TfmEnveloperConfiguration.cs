/*
 * Configures TFM envelope generation. It holds three destination IDs fixed at construction and a
 * zone whose assignments reach ZoneParamsChanged subscribers through a shared property.
 * ClearEnvelopeOnId forwards a configuration ID to ClearEnvelopeOnIdRequested subscribers. Clone
 * is a plain shallow copy with no thread check, so the clone shares the zone property and both
 * subscriber lists with its source. As a result, setting ZoneParams or clearing on either copy
 * reaches handlers attached through either.
 */
using System;
using System.Collections.Generic;
using Minoza.DataComponent.ProcessConfiguration.Shared;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Configuration obeying to IConfigurable interface which will configure the
    /// Minoza.DataAbstraction.IProcess ConfigurationManager for the 
    /// TfmEnveloper processing module
    /// </summary>
    public sealed class TfmEnveloperConfiguration : ClearableBase, IConfiguration<TfmEnveloperConfiguration>
    {
        // Generate Tfm's Single maximum amplitude and maximum amplitude envelope per cycle
        public event Action<ZoneParams> ZoneParamsChanged
        {
            add => _zoneParams.ValueChanged += value;
            remove => _zoneParams.ValueChanged -= value;
        }
        private readonly SharedProperty<ZoneParams> _zoneParams = new SharedProperty<ZoneParams>();
        public event Action<IConfigId> ClearEnvelopeOnIdRequested
        {
            add => _clearEnvelopeOnId.Action += value;
            remove => _clearEnvelopeOnId.Action -= value;
        }
        private readonly SharedAction<IConfigId> _clearEnvelopeOnId = new SharedAction<IConfigId>();
        
        public uint MaxAmplitudeDestinationId { get; }
        public uint MaxAmplitudeEnvelopeDestinationId { get; }
        public uint MaxAmplitudeRowIndexEnvelopeDestinationId { get; }
        public ZoneParams ZoneParams
        {
            get => _zoneParams.Value;
            // ZoneParams is a struct, so changing a zone means assigning a new value, which goes
            // through the shared property.
            set => _zoneParams.Value = value;
        }

        /// <summary>
        /// POD type constructor
        /// </summary>
        /// <param name="maxAmplitudeDestinationId">Refer to property comments</param>
        /// <param name="maxAmplitudeEnvelopeDestinationId">Refer to property comments</param>
        /// <param name="maxAmplitudeRowIndexEnvelopeDestinationId">Refer to property comments</param>
        public TfmEnveloperConfiguration( uint maxAmplitudeDestinationId, uint maxAmplitudeEnvelopeDestinationId, uint maxAmplitudeRowIndexEnvelopeDestinationId)
        {
            MaxAmplitudeDestinationId = maxAmplitudeDestinationId;
            MaxAmplitudeEnvelopeDestinationId = maxAmplitudeEnvelopeDestinationId;
            MaxAmplitudeRowIndexEnvelopeDestinationId = maxAmplitudeRowIndexEnvelopeDestinationId;
        }
        public void ClearEnvelopeOnId( IConfigId configurationId )
        {
            // Passes configurationId straight to the handlers attached through
            // ClearEnvelopeOnIdRequested on this instance or any clone; nothing is stored.
            _clearEnvelopeOnId.Invoke( configurationId );
        }

        public TfmEnveloperConfiguration Clone()
        {
            return this.MemberwiseClone() as TfmEnveloperConfiguration;
        }
        
        public ISerializableDescription GetDescription()
        {
            string typeName = nameof(TfmEnveloperConfiguration);
            var leaves = new Dictionary<string, IReadOnlyCollection<string>>()
            {
                { nameof(MaxAmplitudeDestinationId), new []{$"{MaxAmplitudeDestinationId}"}},
                { nameof(MaxAmplitudeEnvelopeDestinationId), new []{$"{MaxAmplitudeEnvelopeDestinationId}"}},
                { nameof(MaxAmplitudeRowIndexEnvelopeDestinationId), new []{$"{MaxAmplitudeRowIndexEnvelopeDestinationId}"}},
            };

            // Reads the zone through the shared property, so the description shows the zone
            // current at call time.
            var branches = new[]{ ZoneParams.GetDescription() };

            return new SerializableDescription(typeName, leaves, branches );
        }

        public void Validate()
        {
            // Compares the three IDs pairwise; for example, (1, 2, 1) fails on the third test and
            // (1, 2, 3) passes.
            if ( MaxAmplitudeDestinationId == MaxAmplitudeEnvelopeDestinationId || MaxAmplitudeEnvelopeDestinationId == MaxAmplitudeRowIndexEnvelopeDestinationId || MaxAmplitudeRowIndexEnvelopeDestinationId == MaxAmplitudeDestinationId )
            {
                throw new ArgumentException("Destination IDs must be unique");
            }
        }
    }
}
