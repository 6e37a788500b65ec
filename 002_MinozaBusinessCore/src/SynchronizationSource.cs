/*
 * Immutable description of what a gate synchronizes on: the main bang, or a gate ID with an event
 * type, created only through the two factory methods. The private constructor rejects gate 0 with
 * any event other than Crossing. Equality and hashing compare all three properties, so separately
 * created instances with the same values are equal.
 */
using Minoza.Model.UltrasoundTechnology.Gate;

using System;

namespace Minoza.BusinessCore
{
    public sealed class SynchronizationSource : IEquatable<SynchronizationSource>
    {
        public static SynchronizationSource CreateMainBang()
        {
            return new SynchronizationSource(isMainBang: true, gateId: null, gateEvent: null);
        }

        public static SynchronizationSource CreateGate(uint id, GateEventType eventType)
        {
            return new SynchronizationSource(isMainBang: false, id, eventType);
        }

        public bool IsMainBang { get; }
        public uint? GateId { get; }
        public GateEventType? GateEvent { get; }

        private SynchronizationSource(bool isMainBang, uint? gateId, GateEventType? gateEvent)
        {
            IsMainBang = isMainBang;
            GateId = gateId;
            GateEvent = gateEvent;

            // Runs after the properties are set, so CreateGate(0, GateEventType.Peak) throws while
            // the main bang, with a null gate ID, passes.
            ThrowIfGateINotCrossing();
        }

        public bool Equals(SynchronizationSource other)
        {
            if (other == null)
            {
                return false;
            }

            return IsMainBang == other.IsMainBang && GateId == other.GateId && GateEvent == other.GateEvent;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SynchronizationSource);
        }

        public override int GetHashCode()
        {
            return (IsMainBang.GetHashCode() * 397 ^ GateId.GetHashCode()) * 397 ^ GateEvent.GetHashCode();
        }

        public override string ToString()
        {
            if (IsMainBang)
            {
                return "No synchronization";
            }

            // Gate 1 with Crossing prints "A/"; gate IDs above 2 or other events print "?".
            string gateName = GateId == 0 ? "I" : GateId == 1 ? "A" : GateId == 2 ? "B" : "?";
            string eventMoniker = GateEvent == GateEventType.Peak ? "^" : GateEvent == GateEventType.Crossing ? "/" : "?";

            return gateName + eventMoniker;
        }

        private void ThrowIfGateINotCrossing()
        {
            if (GateId == 0 && GateEvent != GateEventType.Crossing)
            {
                throw new InvalidOperationException("Synchronization on gate I must always have a crossing event type.");
            }
        }
    }
}
