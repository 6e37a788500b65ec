using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R22.Setup.Outputs
{
    /// <summary>
    /// Holds one context's gates, its emitter and receiver element outputs, its A-scan window in
    /// requested and programmed form, and a beam delay. Gates are appended with the next ID after
    /// the last gate's, through virtual factories a derived context can replace. Equality checks
    /// the three lists in order, then the ID and the scalars.
    /// </summary>
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();

        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();

        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        public uint ID;

        public double RequestedAScanStart;

        public double RequestedAScanRange;

        public double ProgrammedAScanStart;

        public double ProgrammedAScanRange;

        public double BeamDelay;

        /// <summary>
        /// Defaults to a requested window starting at 0 with range 3200. The programmed window is
        /// set to match it, so ProgrammedAScanRange also reads 3200.
        /// </summary>
        public ContextOutputSetup()
        {
            RequestedAScanStart = 0;
            RequestedAScanRange = 3200;
            BeamDelay = 0;
            ProgrammedAScanStart = 0;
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
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                // Each gate is copied through the virtual factory, so a derived context can
                // produce derived gates.
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // GateOutputSetup's copy constructor leaves ID at 0, so the source gate's ID is
                // set here to keep the copied gates numbered like the originals.
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // Each element output is rebuilt as a new object with the same Delay, Index and State,
            // so editing the copy leaves the source lists untouched.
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
            var newGateOutputSetup = NewGateOutputSetup();
            // The next gate ID is the last gate's ID plus one, or 0 when the list is empty; gates
            // 0, 1 and 2 lead to 3.
            newGateOutputSetup.ID = ((GateOutputSetups.LastOrDefault()?.ID) + 1) ?? 0U;
            GateOutputSetups.Add(newGateOutputSetup);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var newGateOutputSetup = CreateCopyGateOutputSetup(gateSetup);
            // A gate copied here gets a fresh ID, unlike in the copy constructor, so
            // GateOutputSetup.Equals finds it unequal to its source.
            newGateOutputSetup.ID = ((GateOutputSetups.LastOrDefault()?.ID) + 1) ?? 0U;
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

            // The lists are compared pairwise in order through each item's Equals before any
            // scalar, so a differing count or order fails early.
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
                   && RequestedAScanStart.AreApproximatelyEqual(other.RequestedAScanStart, 1e-14)
                   && RequestedAScanRange.AreApproximatelyEqual(other.RequestedAScanRange, 1e-14)
                   && ProgrammedAScanStart.AreApproximatelyEqual(other.ProgrammedAScanStart, 1e-14)
                   && ProgrammedAScanRange.AreApproximatelyEqual(other.ProgrammedAScanRange, 1e-14)
                   && BeamDelay.AreApproximatelyEqual(other.BeamDelay, 1e-14);
        }

        public override bool Equals(object other) => Equals(other as ContextOutputSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
