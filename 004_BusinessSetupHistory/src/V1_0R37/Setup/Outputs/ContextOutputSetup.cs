/*
 * Holds one context's requested and programmed A-scan window, its beam delay and its numbered
 * gates. Fresh gates and copies added later get the next ID after the last gate, while the copy
 * constructor duplicates every gate with its existing ID. Protected factory methods let a derived
 * context supply its own gate type for both paths. Equality requires the gates in the same order,
 * then the ID and all five doubles within 1e-14.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R37.Setup.Outputs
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

        public ContextOutputSetup()
        {
            RequestedAScanStart = 0d;
            RequestedAScanRange = 3200d;
            BeamDelay = 0d;
            ProgrammedAScanStart = 0d;
            // Set after RequestedAScanRange so the programmed range starts at the same 3200;
            // moving this line above that assignment would leave it at 0.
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
                // This virtual call runs from a constructor, so an override executes before any
                // derived constructor body and must not depend on fields that body sets.
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // Keeping the source ID, unlike AddCopyOf, lets the copied gates compare equal to
                // the originals, since gate equality includes ID.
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
            var newGate = NewGateOutputSetup();
            // With no gates the ID is 0; otherwise it is the last gate's ID plus one, so gates 0
            // and 4 lead to 5.
            newGate.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(newGate);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var newGate = CreateCopyGateOutputSetup(gateSetup);
            newGate.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(newGate);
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

        // [Optimization] Comphreensive over-ride GetHashCode not required
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
