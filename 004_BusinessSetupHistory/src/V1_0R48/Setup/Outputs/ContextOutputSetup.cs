/*
 * Describes one output context: a requested and a programmed A-scan window, a beam delay and an
 * ordered list of gates. New gates take their number from the last gate's ID. Copies go through
 * two overridable factories, so a subclass can supply its own gate type. Equality compares the
 * gates in list order before the context's own fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup.Outputs
{
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        public uint ID;
        public double RequestedAScanStart; // in Mikrometer
        public double RequestedAScanRange; // in Mikrometer
        public double ProgrammedAScanStart; // in Mikrometer
        public double ProgrammedAScanRange; // in Mikrometer
        public double BeamDelay; // in seconds
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();

        /// <summary>
        /// Defaults start the requested window at 0 with a range of 3200; the programmed window is
        /// set from the requested values, so both describe the same window until one of them is
        /// changed.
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
        /// The scan window, beam delay and gates (with their IDs) are copied. The ID stays 0 until a caller such as
        /// ContextGroupOutputSetup.AddCopyOf numbers it.
        /// </summary>
        public ContextOutputSetup(ContextOutputSetup other)
        {
            RequestedAScanStart = other.RequestedAScanStart;
            RequestedAScanRange = other.RequestedAScanRange;
            ProgrammedAScanStart = other.ProgrammedAScanStart;
            ProgrammedAScanRange = other.ProgrammedAScanRange;
            BeamDelay = other.BeamDelay;
            // Each gate is copied through the overridable factory and then given its source's ID,
            // because GateOutputSetup's copy constructor leaves ID at 0; the copy therefore keeps
            // the original gate numbering.
            foreach (var gate in other.GateOutputSetups)
            {
                var e = CreateCopyGateOutputSetup(gate);
                e.ID = gate.ID;
                GateOutputSetups.Add(e);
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
            var e = NewGateOutputSetup();
            // Gates numbered 0, 1, 2 get a new gate with ID 3, and an empty list starts at 0.
            e.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(e);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var e = CreateCopyGateOutputSetup(gateSetup);
            // Unlike the copy constructor, this renumbers the copy, so it never keeps the ID of
            // gateSetup.
            e.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(e);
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

            // SequenceEqual pairs gates by position and uses GateOutputSetup.Equals, so the same
            // gates in another order, or with other IDs, make the contexts unequal.
            if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups))
            {
                return false;
            }

            // ID must match exactly; the four window values and the beam delay need only be
            // approximately equal.
            return ID == other.ID &&
                   Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart) &&
                   Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange) &&
                   Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart) &&
                   Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange) &&
                   Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextOutputSetup);
        }
        
        // this method is here to avoid a compiler warning even though we don't use that GetHashCode anywhere
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
