/*
 * Holds one output context: its gate list, an ID, requested and programmed A-scan start and range,
 * and a beam delay. The default constructor sets starting values, and the copy constructor copies
 * the scalars and the gates. Gates are created through virtual factory methods that a subclass can
 * override. New gates get the ID after the last gate's, and equality compares the gates in order
 * before the scalars.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R43.Setup.Outputs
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

        public ContextOutputSetup()
        {
            RequestedAScanStart = 0;
            RequestedAScanRange = 3200;
            BeamDelay = 0;
            ProgrammedAScanStart = 0;
            // This is assigned after RequestedAScanRange, so the programmed range starts at the
            // same 3200.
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
                // This virtual call runs inside a constructor, so a derived override executes
                // before the derived constructor body has run.
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // Unlike AddCopyOf, this copy keeps the source gate's ID, because the gate copy
                // constructor leaves ID at 0.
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
            // An empty list gives ID 0; otherwise the ID is the last gate's ID plus one, so a last
            // ID of 2 gives 3.
            gateSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(gateSetup);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var gateCopy = CreateCopyGateOutputSetup(gateSetup);
            // The copied gate is renumbered like a new one, so its source ID is dropped.
            gateCopy.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(gateCopy);
        }

        public bool Equals(ContextOutputSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Gate order counts, and each gate comparison includes its ID.
            if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups)) return false;

            // ID compares exactly, and the five doubles use tolerance 1e-14.
            return ID == other.ID 
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 1e-14)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 1e-14)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14);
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
