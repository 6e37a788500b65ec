namespace BusinessSetupHistory.V1_0R47.Setup.Outputs
{
    using System;
    using System.Collections.Generic;
    using BaseUtil.Net.Math;
    using System.Linq;

    /// <summary>
    /// Setup for Context outputs
    /// </summary>
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        /// <summary>
        /// Identifier of the context output
        /// </summary>
        public uint ID;

        /// <summary>
        /// Requested A-Scan start value, expressed in milimeter (mm)
        /// </summary>
        public double RequestedAScanStart;

        /// <summary>
        /// Requested A-Scan range value, expressed in milimeter (mm)
        /// </summary>
        public double RequestedAScanRange;

        /// <summary>
        /// Programmed A-Scan start value, expressed in milimeter (mm)
        /// </summary>
        public double ProgrammedAScanStart;

        /// <summary>
        /// Programmed A-Scan range value, expressed in milimeter (mm)
        /// </summary>
        public double ProgrammedAScanRange;

        /// <summary>
        /// Beam delay, expressed in milimeter (mm)
        /// </summary>
        public double BeamDelay;
        
        /// <summary>
        /// List of <see cref="GateOutputSetup"/> outputs within the context
        /// </summary>
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();

        /// <summary>
        /// Initialize a new instance of the <see cref="ContextOutputSetup"/> class
        /// </summary>
        public ContextOutputSetup() : base()
        {
            // Defaults: a requested start of 0 mm and a requested range of 3200 mm, with no beam
            // delay.
            RequestedAScanStart = default(double);
            RequestedAScanRange = 3200.0;
            BeamDelay = default(double);

            ProgrammedAScanStart = default(double);
            // Must follow the line that sets RequestedAScanRange. If it were moved above it, the
            // programmed range would stay 0 instead of 3200.
            ProgrammedAScanRange = RequestedAScanRange;
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="ContextOutputSetup"/> class based on an existing instance
        /// </summary>
        /// <param name="other">Another instance of <see cref="ContextOutputSetup"/> to be copied</param>
        public ContextOutputSetup(ContextOutputSetup other)
        {
            // other must not be null. ID is left at 0 here, and AddCopyOf on the parent assigns
            // it.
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
        }

        /// <summary>
        /// Create a new instance of an object that inherits from <see cref="GateOutputSetup"/>
        /// </summary>
        protected virtual GateOutputSetup NewGateOutputSetup()
        {
            // Subclasses override this so that AddDefaultGate adds their own gate type.
            return new GateOutputSetup();
        }

        /// <summary>
        /// Create a copy of an object that inherits from <see cref="GateOutputSetup"/>
        /// </summary>
        /// <param name="source">Source object</param>
        protected virtual GateOutputSetup CreateCopyGateOutputSetup(GateOutputSetup source)
        {
            return new GateOutputSetup(source);
        }

        /// <summary>
        /// Create a new instance of <see cref="GateOutputSetup"/> and add it to <see cref="GateOutputSetups"/>
        /// </summary>
        public void AddDefaultGate()
        {
            GateOutputSetup newGateOutputSetup = NewGateOutputSetup();
            // Same numbering as for contexts: the last gate ID plus one, or 0 for an empty list.
            // Gates 0 and 3 give 4.
            newGateOutputSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(newGateOutputSetup);
        }

        /// <summary>
        /// Add a copy of a <see cref="GateOutputSetup"/> to <see cref="GateOutputSetups"/>
        /// </summary>
        /// <param name="gateSetup"><see cref="GateOutputSetup"/> to be copied</param>
        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            GateOutputSetup newGateOutputSetup = CreateCopyGateOutputSetup(gateSetup);
            // The copy's ID is always replaced by the next number in this list.
            newGateOutputSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(newGateOutputSetup);
        }

        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(ContextOutputSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Gates are compared in list order through GateOutputSetup.Equals, so a reordering
            // alone makes the contexts unequal.
            if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups))
                return false;

            // ID must match exactly. The A-scan start and range values in millimetres and
            // BeamDelay use a tolerance of 1e-14.
            return ID.Equals(other.ID)
                   && Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 1e-14)
                   && Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14)
                   && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as ContextOutputSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
