/*
 * Holds the A-scan window of one context (requested and programmed start and range, plus a beam
 * delay) together with an ordered list of gate output setups. Gates are added as defaults or as
 * copies, each taking an ID one above the last gate's ID. The protected virtual factories let a
 * derived context supply derived gate types. The copy constructor duplicates the gates through the
 * same copy factory but keeps their original IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R50.Setup.Outputs
{
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();
        public uint ID;
        public double RequestedAScanStart;
        public double RequestedAScanRange;
        public double ProgrammedAScanStart;
        public double ProgrammedAScanRange;
        public double BeamDelay;

        /// <summary>
        /// Defaults give a window starting at 0 with a requested range of 3200, and the programmed
        /// values start equal to the requested ones.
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
        /// Copies the scalar values and the gates with their IDs. ID stays 0 until the group's
        /// AddCopyOf assigns one.
        /// </summary>
        public ContextOutputSetup(ContextOutputSetup other)
        {
            RequestedAScanStart = other.RequestedAScanStart;
            RequestedAScanRange = other.RequestedAScanRange;
            ProgrammedAScanStart = other.ProgrammedAScanStart;
            ProgrammedAScanRange = other.ProgrammedAScanRange;
            BeamDelay = other.BeamDelay;
            // CreateCopyGateOutputSetup is virtual and called from a constructor, so an override
            // in a derived class runs here, before that class's own constructor body.
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // The gate copy constructor leaves ID at 0, so it is set here to keep each copied
                // gate's ID as in the source.
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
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

        public void AddDefaultGate()
        {
            var gateSetup = NewGateOutputSetup();
            // With no gates the ?? yields -1 and the first ID is 0; after a last ID of 2 the next
            // is 3. The rule follows the last gate in the list, not the largest ID.
            gateSetup.ID = (uint) (((int?) GateOutputSetups.LastOrDefault()?.ID ?? -1) + 1);

            GateOutputSetups.Add(gateSetup);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var copy = CreateCopyGateOutputSetup(gateSetup);
            // Unlike the copy constructor, the copy here receives the next ID rather than the ID
            // of gateSetup.
            copy.ID = (uint) (((int?) GateOutputSetups.LastOrDefault()?.ID ?? -1) + 1);
            GateOutputSetups.Add(copy);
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

            // Gates are compared in order through their Equals, which includes each gate's ID. A
            // different gate count or order makes the contexts unequal before the scalars are
            // checked.
            if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups))
            {
                return false;
            }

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
