/*
 * Holds one context's A-scan start and range, both as requested and as programmed, a beam delay,
 * and three child lists: gates, emitter elements and receiver elements. New gates get IDs one past
 * the last gate in the list and are built through virtual factories that a subclass can replace.
 * With the base factories, the copy constructor builds new gate and element objects, so editing a
 * copy does not touch its source. Equality walks the three lists in order before it checks the ID
 * and the doubles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R17.Setup.Outputs;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R18.Setup.Outputs
{
    [Serializable]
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
        /// <summary>
        /// A new context starts with start 0 and range 3200, and the programmed values are set
        /// equal to the requested ones. ProgrammedAScanRange is read from RequestedAScanRange, so
        /// those two assignments must stay in this order.
        /// </summary>
        public ContextOutputSetup()
        {
            RequestedAScanStart = 0;
            RequestedAScanRange = 3200;
            BeamDelay = 0;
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
            // The base factory calls GateOutputSetup's copy constructor, which does not copy ID,
            // so the next line restores the source gate's ID and the gate IDs stay identical to
            // the source. An override of the factory runs here before any derived constructor
            // body, so it must not rely on fields that a subclass sets there.
            foreach (GateOutputSetup gate in other.GateOutputSetups)
            {
                GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
                gateCopy.ID = gate.ID;
                GateOutputSetups.Add(gateCopy);
            }
            // Each element is rebuilt field by field into a new ElementOutputSetup, which replaces
            // the empty list from the field initializer. A null list on the source makes Select
            // throw.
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
	        var setup = NewGateOutputSetup();
	        // 0 for an empty gate list, otherwise the last gate's ID plus 1; for example, gates 0
	        // and 1 give 2.
	        setup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(setup);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var copyGate = CreateCopyGateOutputSetup(gateSetup);
            // The copy gets a fresh ID even when gateSetup is already in this list. Adding a copy
            // of gate 0 to gates 0 and 1 gives a gate 2 with gate 0's settings.
            copyGate.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
            GateOutputSetups.Add(copyGate);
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

            // Each list is compared in order with its element type's own Equals, so order within a
            // list counts, and a null list throws. The ID and scalar checks run only after all
            // three lists match.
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

            return ID == other.ID &&
                   Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 1e-14) &&
                   Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14) &&
                   Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14);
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
