using System;
using System.Collections.Generic;
using Minoza.DataComponent.ProcessConfiguration.Shared;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Common base for the maximum-amplitude searches. It holds the zone, the destination context
    /// id and the user id for the amplitude. Subclasses add their own validation and description
    /// leaves.
    /// </summary>
    public abstract class FindMaximumAmplitudeConfiguration : IConfiguration
    {
        /// <summary>
        /// An identifier to indicate an invalid value
        /// </summary>
        public const int InvalidId = int.MaxValue;

        /// <summary>
        /// The new gate's zone.
        /// </summary>
        private readonly ISharedProperty<ZoneParams> _zoneParams;

        /// <summary>
        /// The Zone Parameters containing the outer area within which to search for the maximum
        /// </summary>
        public ZoneParams ZoneParamsValue
        {
            get => _zoneParams.Value;
            set => _zoneParams.Value = value;
        }

        /// <summary>
        /// The ID of the context to put the new Position data.
        /// </summary>
        public uint DestinationContextId { get; set; }

        /// <summary>
        /// The user ID to put the max amplitude.
        /// </summary>
        public uint DestinationUserIdAmplitude { get; set; }

        protected FindMaximumAmplitudeConfiguration(uint destinationContextId, uint destinationUserIdAmplitude,
            ZoneParams zoneParams)
        {
            DestinationContextId = destinationContextId;
            DestinationUserIdAmplitude = destinationUserIdAmplitude;
            // The zone is shared so that assignments raise ZoneParamsChanged for the owning
            // process.
            _zoneParams = new SharedProperty<ZoneParams>(zoneParams);
        }

        public ISerializableDescription GetDescription()
        {
            var leaves = new Dictionary<string, IReadOnlyCollection<string>>
            {
                { "DestinationContextId", new[] { $"{DestinationContextId:F}" } },
                { "DestinationUserIdAmplitude", new[] { $"{DestinationUserIdAmplitude:F}" } }
            };

            // Subclass leaves are added after the base ones. A key that repeats a base key makes
            // Dictionary.Add throw.
            AddDescriptionLeaves(leaves);

            var children = new ISerializableDescription[] { ZoneParamsValue.GetDescription() };

            // Every subclass gets the same node name,
            // FindMaximumAmplitudeInAllAScansConfiguration, whatever its actual type.
            return new SerializableDescription(nameof(FindMaximumAmplitudeInAllAScansConfiguration), leaves, children);
        }

        public abstract void Validate();

        protected abstract void AddDescriptionLeaves(Dictionary<string, IReadOnlyCollection<string>> leaves);

        public override string ToString()
        {
            return this.GetDescription().ToString();
        }

        internal event Action<ZoneParams> ZoneParamsChanged
        {
            add => _zoneParams.ValueChanged += value;
            remove => _zoneParams.ValueChanged -= value;
        }
    }
}
