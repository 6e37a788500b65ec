/*
 * Holds one context's output configuration: its ordered gates, its emitter and receiver element
 * lists, an ID, the requested and programmed A-scan start and range, and a beam delay.
 * AddDefaultGate and AddCopyOf append a gate numbered after the last one. Every gate is created
 * through the two virtual factory methods, so a subclass can supply its own gate type for both
 * defaults and copies. Equality covers the three lists in order, the ID and the five doubles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

/// <summary>
/// Phasers 3rd V1_0R32 Business Layer
/// </summary>
namespace BusinessSetupHistory.V1_0R32.Setup.Outputs
{
    /// <summary>
    /// class for defining Context output setup
    /// </summary>
    public class ContextOutputSetup : IEquatable<ContextOutputSetup>
    {

        public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();

        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        public uint ID = 0;

        public double RequestedAScanStart = 0;

        public double RequestedAScanRange = 3200;

        public double ProgrammedAScanStart = 0;

        public double ProgrammedAScanRange = 3200;

        public double BeamDelay = 0;

        public ContextOutputSetup()
        {
            RequestedAScanStart = 0;
            RequestedAScanRange = 3200;
            BeamDelay = 0;

            ProgrammedAScanStart = 0;
            // The programmed values start out matching the requested ones: start 0, range 3200.
            ProgrammedAScanRange = RequestedAScanRange;
        }

        /// <summary>
        /// Copies the scalar values, the gates with their IDs and the element lists. ID stays 0
        /// until the group's AddCopyOf assigns one.
        /// </summary>
        public ContextOutputSetup(ContextOutputSetup other)
        {
            this.RequestedAScanStart = other.RequestedAScanStart;
            this.RequestedAScanRange = other.RequestedAScanRange;

            this.ProgrammedAScanStart = other.ProgrammedAScanStart;
            this.ProgrammedAScanRange = other.ProgrammedAScanRange;

            this.BeamDelay = other.BeamDelay;
            // Field initializers have already run, so GateOutputSetups is an empty list here and
            // the copies are appended in source order.
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                GateOutputSetup gateCopy = this.CreateCopyGateOutputSetup(gate);
                // GateOutputSetup's copy constructor leaves ID at 0, so the source ID is set back
                // here to keep each copied gate equal to its source.
                gateCopy.ID = gate.ID;
                this.GateOutputSetups.Add(gateCopy);
            }
            // New ElementOutputSetup objects carry the same Delay, Index and State, so later edits
            // to one context's elements do not reach the other.
            this.EmitterElementOutputSetups = other.EmitterElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
            this.ReceiverElementOutputSetups = other.ReceiverElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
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
            var newGateOutputSetup = NewGateOutputSetup();
            // The new ID is the last gate's ID plus one, or 0 when the list is empty. With gate
            // IDs 0, 1 and 4 the new gate gets 5, because only the last entry is read.
            newGateOutputSetup.ID = (GateOutputSetups.LastOrDefault()?.ID + 1) ?? 0;

            GateOutputSetups.Add(newGateOutputSetup);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            GateOutputSetup newGateOutputSetup = CreateCopyGateOutputSetup(gateSetup);
            // The numbering is the same as in AddDefaultGate, and the source gate's own ID is
            // discarded.
            newGateOutputSetup.ID = (GateOutputSetups.LastOrDefault()?.ID + 1) ?? 0;

            GateOutputSetups.Add(newGateOutputSetup);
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

            // SequenceEqual needs equal counts and pairwise-equal gates in order, and that
            // includes each gate's ID.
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

            // The ID takes part in equality, so a context built by the copy constructor matches
            // its source only when the source ID is 0.
            return (ID == other.ID)
                   && Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 0.00000000000001)
                   && Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 0.00000000000001)
                   && Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 0.00000000000001)
                   && Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 0.00000000000001)
                   && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 0.00000000000001);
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
