/*
 * Holds one context's output settings: A-scan start and range as requested and as programmed, a
 * beam delay, and lists of gate, emitter element and receiver element outputs. AddDefaultGate and
 * AddCopyOf number each new gate one above the last gate in the list, or 0 for the first. The copy
 * constructor duplicates gates with their IDs and rebuilds the element entries field by field. Two
 * virtual factories let a derived class supply its own gate type for all three paths. Equals
 * checks the three lists in order, then the ID and the scalars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R26.Setup.Outputs
{
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        public uint ID;
        public double RequestedAScanStart;
        public double RequestedAScanRange;
        public double ProgrammedAScanStart;
        public double ProgrammedAScanRange;
        public double BeamDelay;

        /// <summary>
        /// Field initialisers run before any constructor body, so the copy constructor adds into a
        /// fresh, empty list.
        /// </summary>
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        public ContextOutputSetup()
        {
            RequestedAScanStart = 0.0;
            // Programmed values start equal to the requested ones: start 0.0 and range 3200.0 on
            // both.
            RequestedAScanRange = 3200.0;
            BeamDelay = 0.0;

            ProgrammedAScanStart = 0.0;
            ProgrammedAScanRange = RequestedAScanRange;
        }

        /// <summary>
        /// Copies the scalar values, the gates with their IDs and the element lists. ID stays 0
        /// until the group's AddCopyOf assigns one.
        /// </summary>
        public ContextOutputSetup(ContextOutputSetup other)
        {
            RequestedAScanStart = other.RequestedAScanStart;
            RequestedAScanRange = other.RequestedAScanRange;

            ProgrammedAScanStart = other.ProgrammedAScanStart;
            ProgrammedAScanRange = other.ProgrammedAScanRange;

            BeamDelay = other.BeamDelay;   
            // CreateCopyGateOutputSetup is virtual and runs inside this constructor, before a
            // derived class's constructor body, so an override must not rely on fields that body
            // sets.
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // The ID is set explicitly after the factory call, so the copied list keeps the
                // source's gate numbering.
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // Each element becomes a new instance with Delay, Index and State copied. A field
            // added to ElementOutputSetup must also be added to both lambdas, or it is lost on
            // copy.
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
            // For an empty list, LastOrDefault is null, ?. and + carry the null through, and ??
            // yields 0. With gate IDs 0, 1 and 4 in that order, the new ID is 5, because only the
            // last entry is read, not the highest.
            gateSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(gateSetup);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var gateSetupCopy = CreateCopyGateOutputSetup(gateSetup);
            // Same numbering as AddDefaultGate: whatever ID the source gate had, the copy gets the
            // next one in this list.
            gateSetupCopy.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;

            GateOutputSetups.Add(gateSetupCopy);
        }

        public bool Equals(ContextOutputSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // SequenceEqual needs equal length and pairwise equal items in list order, using each
            // item's Equals. The lists are checked before the scalars.
            if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups))
                return false;

            if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
                return false;

            if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
                return false;

            // ID is compared exactly, so an instance built by the copy constructor, whose ID stays
            // 0, can equal its source only when the source's ID is also 0.
            return (ID == other.ID)
                && (Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 1e-14))
                && (Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 1e-14))
                && (Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14))
                && (Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14))
                && (Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14));
        }

        public override bool Equals(object other) => Equals(other as ContextOutputSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
