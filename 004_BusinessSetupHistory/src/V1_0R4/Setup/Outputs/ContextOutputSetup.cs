/*
 * Describes one output context: A-scan start and range, a beam delay, its gates, and the emitter
 * and receiver element lists. Gates are added as defaults or copies, each numbered one above the
 * last gate. The copy constructor builds new lists, filling them with gate copies from the factory
 * and fresh element entries. Equals compares all three lists in order, then the scalars.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R4.Setup.Outputs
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
        /// Defaults: the A-scan starts at 0 with a range of 3200, beam delay is 0, and all three
        /// lists start empty.
        /// </summary>
        public ContextOutputSetup()
        {
            AScanStart = 0d;
            AScanRange = 3200d;
            BeamDelay = 0d;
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
                // The virtual copy factory is called from a constructor, so a derived override
                // runs before the derived class's own constructor body.
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // The gate copy constructor leaves ID at its default, so the source ID is set here
                // to keep the gate numbering identical in the copy.
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // Each element is rebuilt field by field, so later edits to the copy's elements leave
            // the source's elements untouched.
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
            var gateSetup = NewGateOutputSetup();
            // Example: gate IDs 0 and 1 give the new gate ID 2; with no gates, the first one gets
            // 0.
            gateSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;

            GateOutputSetups.Add(gateSetup);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var newGateOutputSetup = CreateCopyGateOutputSetup(gateSetup);
            newGateOutputSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;

            GateOutputSetups.Add(newGateOutputSetup);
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

            // Gate order matters: the same gates in another order make two contexts unequal.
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

            return ID == other.ID
                   && Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, 1e-14)
                   && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14);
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
