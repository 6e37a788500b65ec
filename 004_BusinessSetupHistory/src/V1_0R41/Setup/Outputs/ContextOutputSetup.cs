/*
 * Describes one context's requested and programmed A-scan window, its beam delay, and an ordered
 * list of gate output setups. Gates are created or copied through protected virtual factories and
 * numbered from the last gate's ID, while the copy constructor keeps the source gate IDs. Equality
 * compares the gates in order first, then the ID and the five doubles at 1e-14.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R41.Setup.Outputs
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

        /// <summary>
        /// Defaults to a requested window starting at 0 with range 3200, and the programmed window
        /// mirrors it, so a fresh context has programmed start 0 and range 3200. ID stays 0 and the
        /// gate list starts empty.
        /// </summary>
        public ContextOutputSetup()
        {
            RequestedAScanStart = 0d;
            RequestedAScanRange = 3200d;
            BeamDelay = 0d;
            ProgrammedAScanStart = 0d;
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
            // Each copy goes through the virtual CreateCopyGateOutputSetup while this constructor
            // runs. A derived override therefore executes before the derived class's own
            // constructor body and cannot rely on fields that body sets.
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // GateOutputSetup's copy constructor leaves ID at 0, so the source ID is restored
                // here; without this step every copied gate would carry ID 0.
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
        }
        //==================================================================================================================

        //GateOutput
        protected virtual GateOutputSetup NewGateOutputSetup() { return new GateOutputSetup(); }
        protected virtual GateOutputSetup CreateCopyGateOutputSetup(GateOutputSetup source) { return new GateOutputSetup(source); }
        //==================================================================================================================
        
        public void AddDefaultGate()
        {
            // Numbers the new gate one past the last gate's ID, or 0 for an empty list. With gates
            // 0 and 1, the new gate gets 2.
            var newGateOutput = NewGateOutputSetup();
            newGateOutput.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(newGateOutput);
        }
        /// <summary>
        /// Unlike the copy constructor, this replaces the source gate's ID with the next one after
        /// the last gate in this context.
        /// </summary>
        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var newGateOuput = CreateCopyGateOutputSetup(gateSetup);
            newGateOuput.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;

            GateOutputSetups.Add(newGateOuput);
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

            return ID == other.ID
                && Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 1e-14)
                && Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 1e-14)
                && Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14)
                && Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14)
                && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14);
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
