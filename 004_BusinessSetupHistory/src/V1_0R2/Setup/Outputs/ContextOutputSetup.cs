/*
 * Describes one context: an ID, its gates, emitter and receiver element lists, and A-scan start,
 * range and beam delay. Gates are added one past the last ID, and the copy constructor duplicates
 * a whole context while keeping the gate IDs. Equality compares the three lists in order, then the
 * ID and the scalars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R2.Setup.Outputs
{
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        public uint ID;
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();
        public double AScanStart;
        public double AScanRange;
        public double BeamDelay;

        public ContextOutputSetup()
        {
            AScanStart = 0;
            AScanRange = 3200;
            BeamDelay = 0;
        }

        /// <summary>
        /// Copies the scalar values, the gates with their IDs and the element lists. ID stays 0
        /// until the group's AddCopyOf assigns one.
        /// </summary>
        public ContextOutputSetup(ContextOutputSetup other)
        {
            AScanStart = other.AScanStart;
            AScanRange = other.AScanRange;
            BeamDelay = other.BeamDelay;
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                // Copies go through the overridable CreateCopyGateOutputSetup, so a derived
                // context can supply derived gates.
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // GateOutputSetup's copy constructor leaves ID at 0, so the source's ID is
                // restored here; without this every copied gate would be 0 and would differ from
                // its source under Equals.
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // Each element is rebuilt from its Delay, Index and State, so the new lists hold new
            // objects and changes to them leave the source's elements alone.
            EmitterElementOutputSetups = other.EmitterElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
            ReceiverElementOutputSetups = other.ReceiverElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
        }

        protected virtual GateOutputSetup NewGateOutputSetup()
        {
            return new GateOutputSetup();
        }

        protected virtual GateOutputSetup CreateCopyGateOutputSetup(GateOutputSetup source)
        {
            return new GateOutputSetup(source);
        }

        public void AddDefaultGate()
        {
            var newGateSetup = NewGateOutputSetup();
            // An empty list gives null through ?. and so ID 0; otherwise the new ID is the last
            // gate's ID plus one, so gates 0 and 3 give 4.
            newGateSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(newGateSetup);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var newGateSetup = CreateCopyGateOutputSetup(gateSetup);
            // The copy takes a new ID rather than the source's, so Equals treats it as a distinct
            // gate.
            newGateSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(newGateSetup);
        }

        public bool Equals(ContextOutputSetup other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Each list is compared element by element in order through its type's Equals, and the
            // first list that differs ends the check before the scalars are compared.
            if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups))
                return false;

            if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
                return false;

            if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
                return false;

            return ID == other.ID &&
                   Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, 1e-14) &&
                   Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, 1e-14) &&
                   Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
