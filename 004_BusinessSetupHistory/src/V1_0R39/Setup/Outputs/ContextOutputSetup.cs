/*
 * Describes one output context: requested and programmed A-scan start and range, a beam delay, and
 * an ordered list of gate output setups with their own IDs. A new context starts at range 3200,
 * with the programmed values mirroring the requested ones, while the copy constructor copies each
 * value field and duplicates every gate, keeping its ID. Gates are created through protected
 * virtual factories so a subclass can supply its own gate type, and AddDefaultGate and AddCopyOf
 * number a new gate one past the last gate's ID. Equality requires equal gate lists in order, then
 * an exact ID and the five doubles within 1e-14.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup.Outputs
{
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        public ContextOutputSetup()
        {
            RequestedAScanStart = 0;
            RequestedAScanRange = 3200;
            BeamDelay = 0;

            ProgrammedAScanStart = 0;
            // Taken from RequestedAScanRange, so the two defaults stay in step if the requested
            // default changes.
            ProgrammedAScanRange = RequestedAScanRange;
        }

        /// <summary>
        /// The context's own ID is not copied, because ContextGroupOutputSetup.AddCopyOf assigns it
        /// after construction. The GateOutputSetups field initializer runs before this body, so the
        /// list is ready to receive copies.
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
                // This virtual call runs during construction, so a subclass override executes
                // before the subclass constructor body and sees that subclass's fields only at
                // their initializer values.
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // GateOutputSetup's copy constructor leaves ID at zero, so the source ID is
                // restored here, unlike AddCopyOf, which renumbers.
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
        }
        #region Public Methods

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
            GateOutputSetup gateOutputSetup = NewGateOutputSetup();
            // Numbering matches the contexts: 0 for an empty list, otherwise the last gate's ID
            // plus 1, so gates 0, 1 and 2 lead to 3.
            gateOutputSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(gateOutputSetup);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            GateOutputSetup gateOutputSetup = CreateCopyGateOutputSetup(gateSetup);
            gateOutputSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(gateOutputSetup);
        }

        public bool Equals(ContextOutputSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Gates are compared first, in order, by GateOutputSetup's typed Equals, which
            // includes their IDs.
            if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups))
                return false;

            return (ID == other.ID)
                   && (Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 1e-14))
                   && (Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 1e-14))
                   && (Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14))
                   && (Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14))
                   && (Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14));
        }

        public override bool Equals(Object other)
        {
            return Equals(other as ContextOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Public Fields
        public uint ID;
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();

        public double RequestedAScanStart;
        public double RequestedAScanRange;
        public double ProgrammedAScanStart;
        public double ProgrammedAScanRange;
        public double BeamDelay;
        #endregion
    }
}
