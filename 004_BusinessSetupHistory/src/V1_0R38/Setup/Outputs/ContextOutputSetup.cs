/*
 * Holds one context's requested and programmed A-scan windows, a beam delay, an ID and an ordered
 * list of gate output setups. Gates are appended as defaults or copies with the last gate's ID
 * plus one, and the copy constructor duplicates a whole context with its gates. Protected virtual
 * factories create every gate, so a derived context can supply derived gate types. Equality needs
 * the same gates in the same order, an equal ID, and approximately equal window and delay values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R38.Setup.Outputs
{
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();
        public UInt32 ID;
        public Double RequestedAScanStart;
        public Double RequestedAScanRange;
        public Double ProgrammedAScanStart;
        public Double ProgrammedAScanRange;
        public Double BeamDelay;

        /// <summary>
        /// The programmed range is copied from RequestedAScanRange after that field is set, so it
        /// also starts at 3200.0. Moving that line first would leave it at 0.
        /// </summary>
        public ContextOutputSetup()
        {
            RequestedAScanStart = 0.0;
            RequestedAScanRange = 3200.0;
            BeamDelay = 0.0;
            ProgrammedAScanStart = 0.0;
            ProgrammedAScanRange = RequestedAScanRange;
        }

        /// <summary>
        /// Copies the scalar values and the gates with their IDs. ID stays 0 until the group's
        /// AddCopyOf assigns one.
        /// </summary>
        public ContextOutputSetup(ContextOutputSetup other)
        {
            this.RequestedAScanStart = other.RequestedAScanStart;
            this.RequestedAScanRange = other.RequestedAScanRange;
            this.ProgrammedAScanStart = other.ProgrammedAScanStart;
            this.ProgrammedAScanRange = other.ProgrammedAScanRange;
            this.BeamDelay = other.BeamDelay;
            // Each gate copy keeps the source gate's ID, where AddCopyOf would renumber it.
            // CreateCopyGateOutputSetup is virtual and is called from a constructor here. A
            // derived override therefore runs before the derived constructor body and cannot rely
            // on fields that body sets.
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                GateOutputSetup gateCopy = this.CreateCopyGateOutputSetup(gate);
                gateCopy.ID = gate.ID;
                this.GateOutputSetups.Add(gateCopy);
            }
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
        /// As with contexts, the default gate's ID is overwritten with the last gate's ID plus one,
        /// or 0 for an empty list.
        /// </summary>
        public void AddDefaultGate()
        {
            var newGateSetup = NewGateOutputSetup();
            newGateSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(newGateSetup);
        }

        /// <summary>
        /// The copy takes a fresh ID from the last gate rather than the source gate's ID.
        /// </summary>
        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var newGateSetup = CreateCopyGateOutputSetup(gateSetup);
            newGateSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(newGateSetup);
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

            // Gates compare in order through GateOutputSetup.Equals, which includes each gate's
            // ID.
            if (!this.GateOutputSetups.SequenceEqual(other.GateOutputSetups))
            {
                return false;
            }

            return
                this.ID == other.ID &&
                Comparison.AreApproximatelyEqual(this.RequestedAScanStart, other.RequestedAScanStart) &&
                Comparison.AreApproximatelyEqual(this.RequestedAScanRange, other.RequestedAScanRange) &&
                Comparison.AreApproximatelyEqual(this.ProgrammedAScanStart, other.ProgrammedAScanStart) &&
                Comparison.AreApproximatelyEqual(this.ProgrammedAScanRange, other.ProgrammedAScanRange) &&
                Comparison.AreApproximatelyEqual(this.BeamDelay, other.BeamDelay);
        }

        public override bool Equals(Object other)
        {
            return Equals(other as ContextOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
