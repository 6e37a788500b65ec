/*
 * Describes one output context: requested and programmed A-scan start and range, a beam delay, and
 * lists of gates and of emitter and receiver elements. Gate instances come from virtual factory
 * methods, both when gates are added and when the copy constructor duplicates a context. Added
 * gates are numbered after the last one. Equality compares the three lists in order and every
 * scalar within 1E-14.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup.Outputs
{
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {

        public uint ID;
        public double RequestedAScanStart;
        public double RequestedAScanRange;
        public double ProgrammedAScanStart;
        public double ProgrammedAScanRange;
        public double BeamDelay;

        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        public ContextOutputSetup()
        {
            this.RequestedAScanStart = 0;
            this.RequestedAScanRange = 3200;
            this.BeamDelay = 0;
            this.ProgrammedAScanStart = 0;
            // Starts equal to the requested range, so a new context has 3200 for both.
            this.ProgrammedAScanRange = this.RequestedAScanRange;
        }

        /// <summary>
        /// Copies the scalar values, the gates with their IDs and the element lists. ID stays 0
        /// until the group's AddCopyOf assigns one.
        /// </summary>
        public ContextOutputSetup(ContextOutputSetup other)
        {
            // other must not be null, as its fields are read right away.
            this.RequestedAScanStart = other.RequestedAScanStart;
            this.RequestedAScanRange = other.RequestedAScanRange;
            this.ProgrammedAScanStart = other.ProgrammedAScanStart;
            this.ProgrammedAScanRange = other.ProgrammedAScanRange;
            this.BeamDelay = other.BeamDelay;
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                // Because this runs inside the base constructor, a derived override of
                // CreateCopyGateOutputSetup executes before any derived constructor body has run.
                GateOutputSetup gateCopy = this.CreateCopyGateOutputSetup(gate);
                // Unlike AddCopyOf, which renumbers, the copy keeps the source gate's ID, so the
                // gate list reads the same as in the source.
                gateCopy.ID = gate.ID;
                this.GateOutputSetups.Add(gateCopy);
            }
            // Each element is rebuilt with only Delay, Index and State taken from the source. The
            // new list replaces the empty one from the field initializer, so no element instance
            // is shared with the source.
            this.EmitterElementOutputSetups = other.EmitterElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
            this.ReceiverElementOutputSetups = other.ReceiverElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
        }

        #region module method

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
            var newgate = NewGateOutputSetup();
            // 0 for an empty list, otherwise the last gate's ID plus one, e.g. 2 after a last ID
            // of 1.
            newgate.ID = this.GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            this.GateOutputSetups.Add(newgate);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var newgate = CreateCopyGateOutputSetup(gateSetup);
            // The ID from the source gate is overwritten with the next number after the last gate.
            newgate.ID = this.GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            this.GateOutputSetups.Add(newgate);
        }
        #endregion

        #region Equals Interface

        public bool Equals(ContextOutputSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Lists pair up in order through each item's own Equals, so the same gates in another
            // order make the contexts unequal; SequenceEqual throws if a list is null.
            if (!this.GateOutputSetups.SequenceEqual(other.GateOutputSetups))
                return false;
            if (!this.EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
                return false;
            if (!this.ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
                return false;

            return this.ID == other.ID
                    && Comparison.AreApproximatelyEqual(this.RequestedAScanStart, other.RequestedAScanStart, 1E-14)
                    && Comparison.AreApproximatelyEqual(this.RequestedAScanRange, other.RequestedAScanRange, 1E-14)
                    && Comparison.AreApproximatelyEqual(this.ProgrammedAScanStart, other.ProgrammedAScanStart, 1E-14)
                    && Comparison.AreApproximatelyEqual(this.ProgrammedAScanRange, other.ProgrammedAScanRange, 1E-14)
                    && Comparison.AreApproximatelyEqual(this.BeamDelay, other.BeamDelay, 1E-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        #endregion


    }
}
