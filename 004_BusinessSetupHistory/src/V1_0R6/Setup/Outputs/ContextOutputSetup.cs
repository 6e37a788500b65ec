/*
 * Describes one output context: its gates, its emitter and receiver element settings, its A-scan
 * window and its beam delay. Gates added to a context get an ID one past the last gate's. Virtual
 * factories let a derived context build its own gate type. The copy constructor duplicates gates
 * and elements, so the copy can change without touching the source. Equality compares the lists in
 * order, then the ID, then the doubles within tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R6.Setup;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.Outputs
{
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        public uint ID;
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        public double AScanStart;
        public double AScanRange;

        public double ProgrammedAScanStart;
        public double ProgrammedAScanRange;

        public double BeamDelay;

        public ContextOutputSetup()
        {
            AScanStart = 0;
            AScanRange = 3200;
            BeamDelay = 0;

            ProgrammedAScanStart = 0;
            // Runs after AScanRange is set, so it takes 3200; with the two lines swapped it would
            // stay 0.
            ProgrammedAScanRange = AScanRange;
        }

        /// <summary>
        /// Copies the scalar values, the gates with their IDs and the element lists. ID stays 0
        /// until the group's AddCopyOf assigns one.
        /// </summary>
        public ContextOutputSetup(ContextOutputSetup other)
        {
            AScanStart = other.AScanStart;
            AScanRange = other.AScanRange;

            ProgrammedAScanStart = other.ProgrammedAScanStart;
            ProgrammedAScanRange = other.ProgrammedAScanRange;

            BeamDelay = other.BeamDelay;
            // Each gate copy comes from the virtual CreateCopyGateOutputSetup. Because it is
            // called from this constructor, a subclass override runs before that subclass's
            // constructor body, so it must not rely on fields the body sets.
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // GateOutputSetup's copy constructor leaves ID at 0, so this restores the source
                // ID. Copied gates then keep their IDs and compare equal to the source gates,
                // since gate equality includes ID.
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // Builds new element objects from Delay, Index and State instead of sharing the
            // source's objects. These new lists replace the ones the field initializers created.
            EmitterElementOutputSetups = other.EmitterElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
            ReceiverElementOutputSetups = other.ReceiverElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
        }

        protected virtual GateOutputSetup NewGateOutputSetup()
        {
            return new GateOutputSetup();
        }

        public void AddDefaultGate()
        {
            var newGate = NewGateOutputSetup();
            // Same rule as for contexts: a last gate ID of 2 gives 3, and an empty list gives 0.
            newGate.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(newGate);
        }

        protected virtual GateOutputSetup CreateCopyGateOutputSetup(GateOutputSetup source)
        {
            return new GateOutputSetup(source);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var newGate = CreateCopyGateOutputSetup(gateSetup);
            // Replaces whatever ID the copy carries, so the copy gets the slot after the last
            // gate.
            newGate.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(newGate);
        } 

        public bool Equals(ContextOutputSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // The three lists compare in order before the ID and the doubles, so a gate list
            // holding the same gates in another order is unequal.
            if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups))
                return false;
            if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
                return false;
            if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
                return false;
            if (ID != other.ID)
                return false;
            if (!Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart))
                return false;
            if (!Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange))
                return false;
            if (!Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart))
                return false;
            if (!Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange))
                return false;
            if (!Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay))
                return false;
            return true;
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
