/*
 * Holds one context's requested and programmed A-scan windows, its beam delay, its ID and an
 * ordered list of gate output setups. Gates are added as defaults or as copies, each with the ID
 * after the last gate, and the copy constructor duplicates a context together with its gates.
 * Equals compares the gate lists first, then the ID and the scalars within 1e-14.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R46.Setup.Outputs
{
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        #region Fields ...

        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();

        #endregion

        #region Constructors / Desctructors ...

        public ContextOutputSetup()
        {
            RequestedAScanStart = 0;
            RequestedAScanRange = 3200;
            BeamDelay = 0;
            ProgrammedAScanStart = 0;
            // This must come after the RequestedAScanRange assignment; placed earlier, it would
            // copy 0 instead of 3200.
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
            // Unlike AddCopyOf, this keeps each gate's source ID, so the copied gate list still
            // compares equal to the source list.
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                // This virtual call runs inside a constructor, so a subclass override executes
                // before that subclass's own constructor body has run.
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
        }

        #endregion

        public uint ID;
        public double RequestedAScanStart;
        public double RequestedAScanRange;
        public double ProgrammedAScanStart;
        public double ProgrammedAScanRange;
        public double BeamDelay;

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
            // IDs follow the last gate: an empty list gives 0, and a last gate with ID 2 gives 3.
            gateSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(gateSetup);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var copy = CreateCopyGateOutputSetup(gateSetup); 
            copy.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(copy);
        }

        #region Overridden Methods ...

        public bool Equals(ContextOutputSetup other)
        {
            if (other == null)
                return false;

            if (this == other)
                return true;

            // The gate comparison includes each gate's ID and position, so two contexts with the
            // same gates numbered differently are unequal.
            var isEqual = GateOutputSetups.SequenceEqual(other.GateOutputSetups);

            if (isEqual == false)
                return false;

            // ID is compared too, so a context built by the copy constructor equals its source
            // only when the source's ID is also 0.
            return ID.Equals(other.ID) &&
                   RequestedAScanStart.AreApproximatelyEqual(other.RequestedAScanStart, 1e-14) &&
                   RequestedAScanRange.AreApproximatelyEqual(other.RequestedAScanRange, 1e-14) &&
                   ProgrammedAScanStart.AreApproximatelyEqual(other.ProgrammedAScanStart, 1e-14) &&
                   ProgrammedAScanRange.AreApproximatelyEqual(other.ProgrammedAScanRange, 1e-14) &&
                   BeamDelay.AreApproximatelyEqual(other.BeamDelay, 1e-14);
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
