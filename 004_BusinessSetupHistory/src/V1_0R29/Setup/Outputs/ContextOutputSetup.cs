/*
 * Describes one output context: its gates, its emitter and receiver element lists, the requested
 * and programmed A-scan start and range, and a beam delay. The copy constructor rebuilds the gates
 * through a virtual factory and keeps each gate's ID. It rebuilds each element entry from its
 * Delay, Index and State, so the copy owns new lists. The context ID is not copied and stays 0
 * until a caller such as the group's AddCopyOf sets it. Gates are appended with the same
 * last-ID-plus-one rule that the group uses for contexts. Equality compares the three lists in
 * order, then the ID and the five doubles within 1e-14.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R29.Setup.Outputs
{
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();
        public uint ID;
        public double RequestedAScanStart; // in mm.
        public double RequestedAScanRange; // in mm : butt test min 3.2mm. contact (angle) min 5mm. This attribut is multiple of 0.064
        public double ProgrammedAScanStart; // in mm.
        public double ProgrammedAScanRange; // in mm. This attribut is multiple of 0.064
        public double BeamDelay;     // usinf for Phased Array: offset between 2 contexts, 0 if no offset   (μs)

        /// <summary> Empty constructor. Used in UT. </summary>
        public ContextOutputSetup()
        {
            RequestedAScanStart = 0;
            // 3200 is 50000 steps of 0.064, so the default range keeps the multiple-of-0.064 rule
            // stated on the field.
            RequestedAScanRange = 3200d;
            BeamDelay = 0d;

            ProgrammedAScanStart = 0;
            // The programmed values start out equal to the requested ones.
            ProgrammedAScanRange = RequestedAScanRange;
        }

        /// <summary>
        /// Do a copy of this object.
        /// </summary>
        /// <param name="other">The object of which we want a copy.</param>
        public ContextOutputSetup(ContextOutputSetup other)
        {
            // ID is not assigned here and keeps its default of 0; the caller must set it.
            RequestedAScanStart = other.RequestedAScanStart;
            RequestedAScanRange = other.RequestedAScanRange;
            ProgrammedAScanStart = other.ProgrammedAScanStart;
            ProgrammedAScanRange = other.ProgrammedAScanRange;
            BeamDelay = other.BeamDelay;
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // Unlike AddCopyOf, which renumbers, the copy constructor keeps each gate's
                // original ID so the copied context matches the source gate for gate.
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // New ElementOutputSetup objects are built field by field, so editing the copy's
            // elements leaves the source untouched. Only Delay, Index and State are carried over.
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

        /// <summary>
        /// Add a default gate output setup based on a new created one with the default settings.
        /// </summary>
        public void AddDefaultGate()
        {
            var gateOutput = NewGateOutputSetup();
            // On an empty list this gives 0; otherwise it gives the last gate's ID plus one. For
            // example, gates with IDs 0 and 3 give 4.
            gateOutput.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(gateOutput);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var gateSetupCopy = CreateCopyGateOutputSetup(gateSetup);
            // The source gate may come from another context; its ID is replaced by the next one in
            // this list.
            gateSetupCopy.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(gateSetupCopy);
        }

        public bool Equals(ContextOutputSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Each list comparison uses the default equality comparer of its item type and is
            // order-sensitive, so the same gates or elements in another order make the contexts
            // unequal.
            if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups))
                return false;

            if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
                return false;

            if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
                return false;

            return ID == other.ID &&
                   Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 1e-14) &&
                   Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14) &&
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
