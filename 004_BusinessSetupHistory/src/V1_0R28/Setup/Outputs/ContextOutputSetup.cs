/*
 * Describes one output context: requested and programmed A-scan start and range, a beam delay, an
 * ordered list of gates, and the emitter and receiver element outputs. A new context starts with a
 * range of 3200 and programmed values equal to the requested ones, while the copy constructor
 * deep-copies the gates and element lists. Gates are added through virtual factories, with IDs
 * that follow the last gate's ID. Equals compares the three lists in order before the ID and the
 * doubles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R28.Setup.Outputs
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

			ProgrammedAScanStart = 0;
			// This is set after RequestedAScanRange so the programmed range starts equal to it, at
			// 3200.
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
			// The gates are rebuilt through the virtual factory; a derived class's override runs
			// here, before that derived class's own constructor body.
			foreach (GateOutputSetup gate in other.GateOutputSetups)
			{
				GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
				// The gate copy constructor leaves ID at its default, so the source's ID is
				// restored here to keep the gate numbering identical.
				gateCopy.ID = gate.ID;
				GateOutputSetups.Add(gateCopy);
			}
			// New ElementOutputSetup objects are built so the copy and its source never share
			// element entries; editing one list leaves the other unchanged.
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
            var created = NewGateOutputSetup();

            // The next ID is the last gate's ID plus one, or 0 when the list is empty; gates 0, 1,
            // 2 give 3.
            created.ID = GateOutputSetups.LastOrDefault() == null ? 0 : GateOutputSetups.LastOrDefault().ID + 1;

            GateOutputSetups.Add(created);
        }

        public void AddCopyOf(GateOutputSetup gateSetup)
        {
            var created = CreateCopyGateOutputSetup(gateSetup);

            // Unlike the copy constructor, which keeps gate IDs, this assigns a fresh ID by the
            // same rule as AddDefaultGate.
            created.ID = GateOutputSetups.LastOrDefault() == null ? 0 : GateOutputSetups.LastOrDefault().ID + 1;

            GateOutputSetups.Add(created);
        }

		public bool Equals(ContextOutputSetup other)
		{
			if (null == other)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
            }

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
			
			// ID takes part in the comparison, so a context copied by the constructor (ID 0)
			// equals its source only if the source's ID is also 0.
			return ID == other.ID && Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart) && Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange) && Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart) && Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange) && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay);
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
