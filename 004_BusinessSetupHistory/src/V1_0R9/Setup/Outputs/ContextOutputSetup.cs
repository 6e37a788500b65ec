/*
 * Holds one context's A-scan window, beam delay, gates, and emitter and receiver element delays.
 * The default constructor sets a window from 0 with range 3200 and makes the programmed window
 * match the requested one. The copy constructor duplicates another context so the copy owns its
 * own gates and elements. Gates are added through virtual factories and numbered one past the last
 * gate. Equality needs equal gates, emitters and receivers in list order, then an equal ID and
 * approximately equal window and delay values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R9.Setup.Outputs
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
        public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
        public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

        public ContextOutputSetup()
        {
            RequestedAScanStart = 0.0;
            RequestedAScanRange = 3200.0;
            BeamDelay = 0.0;
            ProgrammedAScanStart = 0.0;
            // Copies the requested range that was just set, so a new context starts with identical
            // programmed and requested windows.
            ProgrammedAScanRange = RequestedAScanRange;
        }

        /// <summary>
        /// Copies the scalar values, the gates with their IDs and the element lists. ID stays 0
        /// until the group's AddCopyOf assigns one.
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
                // The factory is virtual and is called here from a constructor, so an override in
                // a derived class runs before that class's constructor body.
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // GateOutputSetup's copy constructor leaves ID at its default, so the source ID is
                // restored here to keep the gate numbering in the copy.
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // New ElementOutputSetup objects are built, so later edits to the copy's elements
            // leave the source's elements untouched.
            EmitterElementOutputSetups = other.EmitterElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
            ReceiverElementOutputSetups = other.ReceiverElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
        }
        
        protected virtual GateOutputSetup NewGateOutputSetup() { return new GateOutputSetup(); }

        protected virtual GateOutputSetup CreateCopyGateOutputSetup(GateOutputSetup source)
        {
            return new GateOutputSetup(source);
        }

        public void AddDefaultGate()
        {
            var newGate = NewGateOutputSetup();
            newGate.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(newGate);
        }

        /// <summary>
        /// Unlike the copy constructor, this gives the copy a new ID one past the last gate and
        /// discards the source gate's ID. Copying a gate with ID 7 into a list with IDs 0 and 1
        /// yields ID 2.
        /// </summary>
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
            // The lists are compared by count and in order, so the same gates in a different order
            // make the contexts unequal; gate IDs count in this check.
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

            return ID == other.ID
            && Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart)
                   && Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange)
                   && Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart)
                   && Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange)
                   && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay);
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
