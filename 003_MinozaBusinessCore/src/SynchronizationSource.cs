using System;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Lounge inter-ray synchronization source
    /// </summary>
    public sealed class SynchronizationSource : IEquatable<SynchronizationSource>
    {
        /// <summary>
        /// Gets whether synchronization source is the main bang
        /// </summary>
        public bool IsMainBang { get; }

        /// <summary>
        /// Gets the id of the gate use as synchronization source
        /// </summary>
        public uint? GateId { get; }

        /// <summary>
        /// Gets the event type of the gate use as synchronization source
        /// </summary>
        public GateEventType? GateEvent { get; }

        /// <summary>
        /// Create a synchronization source on the main bang.
        /// </summary>
        public static SynchronizationSource CreateMainBang()
        {
            // A main-bang source has no gate and no event. Equality depends on both being null.
            return new SynchronizationSource(true, null, null);
        }

        /// <summary>
        /// Create a synchronization source based on a gate with the given event type.
        /// </summary>
        public static SynchronizationSource CreateGate(uint id, GateEventType eventType)
        {
            return new SynchronizationSource(false, id, eventType);
        }

        private SynchronizationSource(bool isMainBang, uint? gateId, GateEventType? gateEvent)
        {
            IsMainBang = isMainBang;
            GateId = gateId;
            GateEvent = gateEvent;

            // Runs after the fields are set, so a gate-0 source with Peak cannot be constructed
            // through either factory.
            ThrowIfGateINotCrossing();
        }

        #region Equality + GetHashCode + ToString

        /// <inheritdoc />
        public bool Equals(SynchronizationSource other)
        {
            if (other == null) return false;
            return IsMainBang == other.IsMainBang && GateId == other.GateId && GateEvent == other.GateEvent;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as SynchronizationSource);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The multiplier 397 mixes the three fields. For the main bang, both nullable hashes
            // are 0.
            return ((IsMainBang.GetHashCode() * 397) ^ GateId.GetHashCode()) * 397 ^ GateEvent.GetHashCode();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            if (IsMainBang)
                return "No synchronization";

            // Gates 0, 1 and 2 print as I, A and B. Any other id prints "?". For example, gate 1
            // with Crossing gives "A/".
            string gate = GateId == 0 ? "I" :
                          GateId == 1 ? "A" :
                          GateId == 2 ? "B" : "?";

            string evt = GateEvent == GateEventType.Peak     ? "^" :
                         GateEvent == GateEventType.Crossing ? "/" : "?";

            return $"{gate}{evt}";
        }

        #endregion

        /// <summary>
        /// Gate 0 (I) must use a crossing event. Other gates may use either event.
        /// </summary>
        private void ThrowIfGateINotCrossing()
        {
            // By definition, the gate I can only have a crossing event type
            if (GateId != null && GateId == 0 && GateEvent != GateEventType.Crossing)
            {
                throw new InvalidOperationException("Synchronization on gate I must always have a crossing event type.");
            }
        }
    }
}
