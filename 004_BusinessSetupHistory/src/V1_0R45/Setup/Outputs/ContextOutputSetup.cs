/*
 * Describes one output context: a requested and a programmed A-scan window, a beam delay and an
 * ordered list of gates. Gates are built by protected virtual factories, so a subclass can supply
 * its own gate type. AddDefaultGate and AddCopyOf number each new gate one past the last gate in
 * the list, whereas the copy constructor keeps the source gate IDs. Equals compares the gate lists
 * in order, then the ID and the five doubles within 1e-14.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.Outputs
{
    public class ContextOutputSetup : System.IEquatable<ContextOutputSetup>
    {
        public uint ID;
        public double RequestedAScanStart;
        public double RequestedAScanRange;
        public double ProgrammedAScanStart;
        public double ProgrammedAScanRange;
        public double BeamDelay;
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();

        /// <summary>
        /// Defaults: a window starting at 0 with a range of 3200, no beam delay, and the programmed
        /// window equal to the requested one. ID stays 0 and there are no gates.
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
            RequestedAScanStart = other.RequestedAScanStart;
            RequestedAScanRange = other.RequestedAScanRange;
            ProgrammedAScanStart = other.ProgrammedAScanStart;
            ProgrammedAScanRange = other.ProgrammedAScanRange;
            BeamDelay = other.BeamDelay;
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                // This virtual call runs inside a constructor, so an override in a derived class
                // executes before that class's own constructor body has run.
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // The gate copy constructor leaves ID at 0, so the source ID is set here.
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
            // An empty list gives ID 0. Otherwise the ID is the last gate's ID plus one: gates 0
            // and 1 lead to 2.
            gateSetup.ID = this.GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            this.GateOutputSetups.Add(gateSetup);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var gate = CreateCopyGateOutputSetup(gateSetup);
            // Unlike the copy constructor, this renumbers the copy instead of keeping the source
            // gate's ID.
            gate.ID = this.GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            this.GateOutputSetups.Add(gate);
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
            if (!this.GateOutputSetups.SequenceEqual(other.GateOutputSetups))
            {
                return false;
            }
            return this.ID == other.ID
                   && Comparison.AreApproximatelyEqual(this.RequestedAScanStart, other.RequestedAScanStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.RequestedAScanRange, other.RequestedAScanRange, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.BeamDelay, other.BeamDelay, 1e-14);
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
