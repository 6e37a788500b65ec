/*
 * Describes one output context: the requested and programmed A-scan start and range, a beam delay,
 * and an ordered list of gates. A default instance gets fixed start, range and delay values. The
 * copy constructor clones the gates and keeps their IDs, while AddCopyOf gives the clone a new ID.
 * Gates are created through two virtual factories, so a derived context can supply derived gate
 * types. Equality needs the gates in the same order, then every scalar field within tolerance.
 */
using BaseUtil.Net.Math;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R42.Setup.Outputs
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

        public ContextOutputSetup()
        {
            RequestedAScanStart = 0;
            RequestedAScanRange = 3200;
            BeamDelay = 0;
            ProgrammedAScanStart = 0;
            // This is set after RequestedAScanRange so that the programmed range starts equal to
            // the requested one, 3200.
            ProgrammedAScanRange = RequestedAScanRange;
        }

        /// <summary>
        /// The ID is left at 0; callers such as ContextGroupOutputSetup.AddCopyOf set it
        /// afterwards.
        /// </summary>
        public ContextOutputSetup(ContextOutputSetup other)
        {
            RequestedAScanStart = other.RequestedAScanStart;
            RequestedAScanRange = other.RequestedAScanRange;
            ProgrammedAScanStart = other.ProgrammedAScanStart;
            ProgrammedAScanRange = other.ProgrammedAScanRange;
            BeamDelay = other.BeamDelay;
            foreach (var gate in other.GateOutputSetups)
            {
                GateOutputSetup newGate = CreateCopyGateOutputSetup(gate);
                // The gate copy constructor does not carry the ID, so it is set here to keep the
                // source gate's ID unchanged.
                newGate.ID = gate.ID;
                GateOutputSetups.Add(newGate);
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
            var newGateSetup = NewGateOutputSetup();
            // Same numbering rule as for contexts: an empty list gives 0, otherwise the last
            // gate's ID plus one.
            newGateSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(newGateSetup);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            GateOutputSetup newGate = CreateCopyGateOutputSetup(gateSetup);
            // Unlike the copy constructor, this gives the copy a new ID: one more than the last
            // gate's ID, or 0 for an empty list.
            newGate.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(newGate);
        }

        public bool Equals(ContextOutputSetup other)
        {
            if (other == null) { return false; }
            if (this == other) { return true; }

            // Gates are compared in order through GateOutputSetup's Equals, which includes each
            // gate's ID.
            if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups)) { return false; }

            return ID == other.ID &&
                   RequestedAScanStart.AreApproximatelyEqual(other.RequestedAScanStart) &&
                   RequestedAScanRange.AreApproximatelyEqual(other.RequestedAScanRange) &&
                   ProgrammedAScanStart.AreApproximatelyEqual(other.ProgrammedAScanStart) &&
                   ProgrammedAScanRange.AreApproximatelyEqual(other.ProgrammedAScanRange) &&
                   BeamDelay.AreApproximatelyEqual(other.BeamDelay);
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
