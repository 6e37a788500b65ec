/*
 * Holds one context's requested and programmed A-scan windows, a beam delay and an ordered list of
 * gates. The copy constructor keeps gate IDs, while AddDefaultGate and AddCopyOf assign one past
 * the last gate's ID. Gates are created through virtual factories that derived classes can
 * override. Equality covers the ID, all five doubles and the gates in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R40.Setup.Outputs
{
    public class ContextOutputSetup: IEquatable<ContextOutputSetup>
    {
        public uint ID;

        public double RequestedAScanStart;
        public double RequestedAScanRange;
        public double ProgrammedAScanStart;
        public double ProgrammedAScanRange;

        public double BeamDelay;

        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();

        /// <summary>
        /// A new context requests a window starting at 0 with range 3200, and the programmed window
        /// starts out matching it.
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
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                // This virtual call runs inside a constructor, so an override in a derived class
                // executes before that class's constructor body.
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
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

            // IDs follow the last gate, so they stay unique only while the list is in ascending ID
            // order: gates with IDs 0, 2, 1 give the new gate ID 2, the same as an existing one.
            gateSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(gateSetup);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var copySetup = CreateCopyGateOutputSetup(gateSetup);

            // Unlike the copy constructor, this replaces the copied gate's ID with the next one.
            copySetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(copySetup);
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

            // Gates compare pairwise in order through GateOutputSetup equality, which includes
            // each gate's ID.
            bool areSame = GateOutputSetups.SequenceEqual(other.GateOutputSetups)
                           && ID == other.ID
                           && Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 1e-14)
                           && Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 1e-14)
                           && Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14)
                           && Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14)
                           && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14);

            return areSame;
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
