using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R15.Setup.Outputs
{
    /// <summary>
    /// Output settings of one context: its gates, emitter and receiver elements, and A-scan window.
    /// </summary>
    public class ContextOutputSetup : System.IEquatable<ContextOutputSetup>
    {
        #region Fields

        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();
        public uint ID;
        public double RequestedAScanStart;
        public double RequestedAScanRange;
        public double ProgrammedAScanStart;
        public double ProgrammedAScanRange;
        /// <summary>
        /// Gets or sets the beam delay.
        /// </summary>
        public double BeamDelay;
        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextOutputSetup"/> class.
        /// </summary>
        public ContextOutputSetup()
        {
            RequestedAScanStart = 0.0;
            RequestedAScanRange = 3200.0;
            BeamDelay = 0.0;

            ProgrammedAScanStart = 0.0;
            // This comes after RequestedAScanRange is set, so the programmed range starts at the
            // same 3200.0.
            ProgrammedAScanRange = RequestedAScanRange;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextOutputSetup"/> class.
        /// </summary>
        /// <param name="other">The other instance.</param>
        public ContextOutputSetup(ContextOutputSetup other)
        {
            RequestedAScanStart = other.RequestedAScanStart;
            RequestedAScanRange = other.RequestedAScanRange;
            ProgrammedAScanStart = other.ProgrammedAScanStart;
            ProgrammedAScanRange = other.ProgrammedAScanRange;
            BeamDelay = other.BeamDelay;
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            EmitterElementOutputSetups = other.EmitterElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
            ReceiverElementOutputSetups = other.ReceiverElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
        }

        /// <summary>
        /// Override this to add a gate subclass. AddDefaultGate numbers whatever it returns.
        /// </summary>
        protected virtual GateOutputSetup NewGateOutputSetup()
        {
            return new GateOutputSetup();
        }

        protected virtual GateOutputSetup CreateCopyGateOutputSetup(GateOutputSetup source)
        {
            return new GateOutputSetup(source);
        }

        /// <summary>
        /// Adds the default gate.
        /// </summary>
        public void AddDefaultGate()
        {
            var newGateOutputSetup = NewGateOutputSetup();
            // The next ID follows the last gate, not the largest. An empty list gives 0, and a
            // last ID of 2 gives 3.
            newGateOutputSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(newGateOutputSetup);
        }

        /// <summary>
        /// Adds a copy of a specific gate.
        /// </summary>
        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            // Whatever ID the copy carries is replaced by the next one here.
            var newGateSetup = CreateCopyGateOutputSetup(gateSetup);
            newGateSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(newGateSetup);
        }

        /// <summary>
        /// Determines whether inspection ContextOutputSetup is equal to another object.
        /// </summary>
        /// <param name="other">The other ContextOutputSetup object.</param>
        /// <returns>true if equal, false otherwise</returns>
        public bool Equals(ContextOutputSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // All three lists must be non-null on both sides and compare in order.
            if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups))
                return false;

            if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
                return false;

            if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
                return false;

            return
                ID == other.ID
                && Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 1e-14)
                && Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 1e-14)
                && Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14)
                && Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14)
                &&
                Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns> <c>True</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object other)
        {
            // as turns a foreign type into null, which the typed overload rejects.
            return Equals(other as ContextOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
