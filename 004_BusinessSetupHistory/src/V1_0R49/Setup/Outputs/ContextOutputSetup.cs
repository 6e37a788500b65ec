/*
 * Holds one context's requested and programmed A-scan start and range, a beam delay and an ordered
 * list of gate outputs. A default context starts with equal requested and programmed values. The
 * copy constructor duplicates every field but the ID and keeps the gates' IDs, while
 * AddDefaultGate and AddCopyOf append gates numbered one past the last gate's ID. Equals compares
 * the gate lists in order, then the ID and the doubles.
 */
namespace BusinessSetupHistory.V1_0R49.Setup.Outputs
{
    using BaseUtil.Net.Math;
    using System;
    using System.Collections.Generic;
    using System.Linq;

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
            this.RequestedAScanStart = 0.0;
            this.RequestedAScanRange = 3200;
            this.BeamDelay = 0;

            this.ProgrammedAScanStart = 0.0;
            // Programmed values start as copies of the requested ones, so a fresh context also has
            // a programmed range of 3200.
            this.ProgrammedAScanRange = this.RequestedAScanRange;
        }

        /// <summary>
        /// ID stays 0 and the gates are copied with their IDs. AddCopyOf on the owning group sets the ID.
        /// </summary>
        public ContextOutputSetup(ContextOutputSetup other)
        {
            this.RequestedAScanStart = other.RequestedAScanStart;
            this.RequestedAScanRange = other.RequestedAScanRange;
            this.ProgrammedAScanStart = other.ProgrammedAScanStart;
            this.ProgrammedAScanRange = other.ProgrammedAScanRange;
            this.BeamDelay = other.BeamDelay;

            // GateOutputSetups already holds an empty list from its field initializer, which runs
            // before this body. The virtual factory is called during construction, so a derived
            // override runs before the derived constructor's body.
            foreach (var gate in other.GateOutputSetups)
            {
                var gateCopy = this.CreateCopyGateOutputSetup(gate);
                // The gate copy constructor leaves ID at 0, so it is restored from the source
                // here; gates keep their IDs, while contexts get new ones.
                gateCopy.ID = gate.ID;
                this.GateOutputSetups.Add(gateCopy);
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
            var newGateOutputSetup = this.NewGateOutputSetup();
            // An empty list gives 0; otherwise the new ID is the last gate's ID plus 1, so gates 0
            // and 2 give 3.
            newGateOutputSetup.ID = this.GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            this.GateOutputSetups.Add(newGateOutputSetup);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var newGateOutputSetup = this.CreateCopyGateOutputSetup(gateSetup);
            newGateOutputSetup.ID = this.GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            this.GateOutputSetups.Add(newGateOutputSetup);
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

            // Gate IDs take part in GateOutputSetup equality, so lists with the same settings but
            // different numbering are not equal.
            if (!this.GateOutputSetups.SequenceEqual(other.GateOutputSetups))
            {
                return false;
            }

            const double tolerance = 0.00000000000001;

            return this.ID == other.ID &&
                   Comparison.AreApproximatelyEqual(this.RequestedAScanStart, other.RequestedAScanStart, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.RequestedAScanRange, other.RequestedAScanRange, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.ProgrammedAScanStart, other.ProgrammedAScanStart, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.ProgrammedAScanRange, other.ProgrammedAScanRange, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.BeamDelay, other.BeamDelay, tolerance);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as ContextOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
