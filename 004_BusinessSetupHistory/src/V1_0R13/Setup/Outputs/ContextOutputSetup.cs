using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup.Outputs
{
    /// <summary>
    /// Parameters for Output emitted.
    /// </summary>
    /// <seealso cref="System.IEquatable{BusinessSetupHistory.V1_0R13.Setup.Outputs.ContextOutputSetup}"/>
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {
        /// <summary>
        /// List of the emitter with delay and index information.
        /// </summary>
        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();

        /// <summary>
        /// List of the emitter with delay and index information.
        /// </summary>
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();

        /// <summary>
        /// List of the receiver with delay and index information
        /// </summary>
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        /// <summary>
        /// Identifier for the ContextOutputSetup.
        /// </summary>
        public uint ID;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextOutputSetup"/> class.
        /// Initialize the requested value of the A-scan information to the 1/2 wave length version of a default steel long which is 5900 m/s
        /// </summary>
        public ContextOutputSetup()
        {
            RequestedAScanStart = 0;
            RequestedAScanRange = 3200;
            BeamDelay = 0;
            ProgrammedAScanStart = 0;
            // Must come after RequestedAScanRange is set, because it reads that value. The
            // programmed range therefore starts equal to the requested 3200.
            ProgrammedAScanRange = RequestedAScanRange;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextOutputSetup"/> class by copy.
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
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            EmitterElementOutputSetups = other.EmitterElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
            ReceiverElementOutputSetups = other.ReceiverElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
        }

        /// <summary>
        /// Factory method for <see cref="GateOutputSetup"/>.
        /// </summary>
        protected virtual GateOutputSetup NewGateOutputSetup()
        {
            // Virtual so that a derived context can supply a derived gate type. AddDefaultGate and
            // AddCopyOf use these factories.
            return new GateOutputSetup();
        }

        /// <summary>
        /// Factory method for copy constructor a <see cref="GateOutputSetup"/>.
        /// </summary>
        /// <param name="source">The other <see cref="GateOutputSetup"/> to be copied.</param>
        protected virtual GateOutputSetup CreateCopyGateOutputSetup(GateOutputSetup source)
        {
            return new GateOutputSetup(source);
        }

        /// <summary>
        /// Requested start of the A-scan information.
        /// </summary>
        public double RequestedAScanStart;

        /// <summary>
        /// Requested range of the A-scan information.
        /// </summary>
        public double RequestedAScanRange;

        /// <summary>
        /// Programmed start of the A-scan information.
        /// </summary>
        public double ProgrammedAScanStart;

        /// <summary>
        /// Programmed range of the A-scan information.
        /// </summary>
        public double ProgrammedAScanRange;

        /// <summary>
        /// Programmed beam delay required to emit the beam focused in the region of interest.
        /// </summary>
        public double BeamDelay;

        /// <summary>
        /// Add a default <see cref="GateOutputSetup"/> to the <see cref="GateOutputSetups"/> list.
        /// </summary>
        public void AddDefaultGate()
        {
            var gateOutputSetup = NewGateOutputSetup();
            // Same ID rule as for contexts: the last entry's ID plus one, or 0 for an empty list.
            gateOutputSetup.ID =
                    GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(gateOutputSetup);
        }

        /// <summary>
        /// Deep copy a <see cref="GateOutputSetup"/> to the <see cref="GateOutputSetups"/> list.
        /// </summary>
        /// <param name="gateSetup">The <see cref="GateOutputSetup"/> to copy.</param>
        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var gateOutputSetup = CreateCopyGateOutputSetup(gateSetup);
            // The source gate keeps its own ID; the copy gets the next one after the last entry.
            gateOutputSetup.ID =
                    GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(gateOutputSetup);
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

            // Gates, emitters and receivers must each match in order. Any mismatch returns before
            // the scalar fields are compared.
            if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups))
            {
                return false;
            }

            if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
            {
                return false;
            }

            if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
            {
                return false;
            }

            // ID must match exactly. All five doubles use tolerance 1e-14.
            return ID == other.ID &&
                Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 1e-14) &&
                Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 1e-14) &&
                Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14) &&
                Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14) &&
                Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14);
        }

        public override bool Equals(object other)
        {
            // The as operator gives null for other types, and the typed Equals turns that into
            // false.
            return Equals(other as ContextOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        
    }
}
