/*
 * Describes one output context: the requested and programmed A-scan start and range, a beam delay,
 * its gates, and the emitter and receiver element lists. Gates come from a default factory or a
 * copy factory, both virtual, and AddDefaultGate and AddCopyOf number each new gate one past the
 * last gate's ID. The copy constructor instead keeps the source gates' IDs. Equals checks the
 * gates, emitters and receivers in order before it compares the ID and the scalar values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R24.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R24.Setup.Outputs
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
            RequestedAScanStart = 0;
            RequestedAScanRange = 3200;
            BeamDelay = 0;

            // The programmed start and range begin equal to the requested ones, so a new context
            // has start 0 and range 3200 on both the requested and the programmed side.
            ProgrammedAScanStart = 0;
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
            // Each gate is copied through the virtual factory. This runs inside a constructor, so
            // a derived override runs before the derived class's own constructor body.
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                // The gate copy constructor does not copy ID, so it is set here to keep the source
                // numbering: gates 0 and 3 stay 0 and 3.
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // Each element is rebuilt field by field, so the new lists hold separate
            // ElementOutputSetup objects with the same Delay, Index and State.
            EmitterElementOutputSetups = other.EmitterElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
            ReceiverElementOutputSetups = other.ReceiverElementOutputSetups.Select(e => new ElementOutputSetup { Delay = e.Delay, Index = e.Index, State = e.State }).ToList();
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
            var newGate = NewGateOutputSetup();
            // An empty gate list gives ID 0. Otherwise the new gate gets the last ID plus one, so
            // after gates 0 and 3 it gets 4.
            newGate.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(newGate);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var newGate = CreateCopyGateOutputSetup(gateSetup);
            // Unlike the copy constructor, this gives the copy a new ID instead of the source
            // gate's ID.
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

            // The three lists are checked first, each in order with its element type's Equals. A
            // null list on either side makes SequenceEqual throw ArgumentNullException.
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

            return ID.Equals(other.ID) &&
                   Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 1E-14) &&
                   Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 1E-14) &&
                   Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1E-14) &&
                   Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1E-14) &&
                   Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1E-14);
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
