using System;
using System.Collections.Generic;
using Minoza.DataComponent.ProcessConfiguration.Shared;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Configuration for the hardness-depth search inside a box gate. Validate accepts any ids.
    /// Clone works only on the thread that built the instance.
    /// </summary>
    public class FindHardnessDepthInBoxGateConfiguration : IConfiguration<FindHardnessDepthInBoxGateConfiguration>
    {
        /// <summary>
        /// Records the constructing thread so Clone can refuse calls from any other thread.
        /// </summary>
        private readonly ThreadIdWatcher _watcher;
        private readonly ISharedProperty<ZoneParams> _zoneParams;

        /// <summary>
        /// The ID of the context to put the new AmplitudesInBoxGate data.
        /// </summary>
        public uint DestinationContextId { get; }

        /// <summary>
        /// The user ID where to put the position in the context's amplitudes. 
        /// </summary>
        public uint DestinationUserIdPosition { get; }

        public ZoneParams ZoneParamsValue
        {
            get => _zoneParams.Value;
            set => _zoneParams.Value = value;
        }

        /// <summary>
        /// The zone is wrapped in a shared property so that later assignments to ZoneParamsValue
        /// raise ZoneParamsChanged.
        /// </summary>
        public FindHardnessDepthInBoxGateConfiguration(uint destinationContextId, uint destinationUserIdPosition,
            ZoneParams zoneParams)
        {
            _watcher = new ThreadIdWatcher();
            _zoneParams = new SharedProperty<ZoneParams>(zoneParams);
            DestinationContextId = destinationContextId;
            DestinationUserIdPosition = destinationUserIdPosition;
        }

        public override string ToString()
        {
            return this.GetDescription().ToString();
        }

        public ISerializableDescription GetDescription()
        {
            var leaves = new Dictionary<string, IReadOnlyCollection<string>>
            {
                { "DestinationContextId", new[] { $"{DestinationContextId:F}" } },
                { "DestinationUserIdPosition", new[] { $"{DestinationUserIdPosition:F}" } },
            };

            var children = new ISerializableDescription[] { ZoneParamsValue.GetDescription() };

            return new SerializableDescription(nameof(FindHardnessDepthInBoxGateConfiguration), leaves, children);
        }

        public void Validate()
        {
            // One user id only, so none can repeat; the context id is another kind of id and may
            // have the same number.
        }

        /// <inheritdoc />
        public FindHardnessDepthInBoxGateConfiguration Clone()
        {
            ValidateThread();
            // MemberwiseClone is shallow, so the clone shares the watcher and the zone property
            // with this instance. A zone set on either one changes both and notifies the same
            // subscribers.
            return MemberwiseClone() as FindHardnessDepthInBoxGateConfiguration;
        }

        private void ValidateThread()
        {
            if (!_watcher.IsOwnedByCurrentThread())
            {
                throw new InvalidOperationException("Caller thread must be the owner thread");
            }
        }

        internal event Action<ZoneParams> ZoneParamsChanged
        {
            add => _zoneParams.ValueChanged += value;
            remove => _zoneParams.ValueChanged -= value;
        }
    }
}
