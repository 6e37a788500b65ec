/*
 * Describes one output context: an A-scan start and range, a beam delay, its gates, and its
 * emitter and receiver element lists. Gates are added through AddDefaultGate or AddCopyOf. Each
 * builds the gate through an overridable factory and numbers it one past the last gate. The copy
 * constructor duplicates a whole context for the group's AddCopyOf. Equality compares the three
 * lists in order, then the ID and the scalars within 1e-14.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R0.Setup.Outputs
{
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        public uint ID;

        public double AScanStart;

        public double AScanRange;

        public double BeamDelay;

        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();

        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();

        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        /// <summary>
        /// A new context starts with a start of 0, a range of 3200 and no beam delay. The ID is
        /// left at its default of 0.
        /// </summary>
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
            // Each gate is rebuilt through the overridable copy factory, so a derived context can
            // produce its own gate type.
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // The source gate ID is set explicitly here, so copied gates keep their numbering.
                // AddCopyOf, by contrast, renumbers the gate.
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // These lines replace the empty lists from the field initializers with new lists of
            // new element objects. Changing an element in the copy therefore leaves the source
            // unchanged.
            EmitterElementOutputSetups = other.EmitterElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
            ReceiverElementOutputSetups = other.ReceiverElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
        }

        /// <summary>
        /// The ID is not set in these factories; AddDefaultGate and AddCopyOf assign it once the
        /// gate is built.
        /// </summary>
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
            var newGate = NewGateOutputSetup();
            // The ID follows the same rule as contexts. An empty list gives 0 through ?? and a
            // last gate ID of 2 gives 3. It is taken from the last gate, not the largest.
            newGate.ID = (GateOutputSetups.LastOrDefault()?.ID + 1U) ?? 0U;
            GateOutputSetups.Add(newGate);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var newGate = CreateCopyGateOutputSetup(gateSetup);
            // Any ID the copy carries is replaced with the next one, so copying gate 0 into a
            // context whose last gate is 3 gives gate 4.
            newGate.ID = (GateOutputSetups.LastOrDefault()?.ID + 1U) ?? 0U;
            GateOutputSetups.Add(newGate);
        }

        public bool Equals(ContextOutputSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Each list must match the other in length and order. Gates and elements compare
            // through their own IEquatable Equals.
            if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups))
            {
                return false;
            }

            if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
            {
                return false;
            }

            if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
            {
                return false;
            }

            // The ID must match exactly, while the three doubles only need to agree within 1e-14.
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
