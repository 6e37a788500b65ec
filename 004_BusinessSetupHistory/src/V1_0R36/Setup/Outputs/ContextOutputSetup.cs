/*
 * Holds one context's requested and programmed A-scan windows, its beam delay, its gates and its
 * emitter and receiver element lists. Gates are built through virtual factories so subclasses can
 * supply derived gate types, and AddDefaultGate and AddCopyOf number each new gate one past the
 * last gate's ID. The copy constructor duplicates gates and elements into new objects, so editing
 * a copy leaves the source untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R36.Setup.Outputs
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

		/// <summary>
		/// By default both the requested and the programmed windows start at 0 with a range of
		/// 3200, and there is no beam delay; ID stays 0.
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
			foreach (GateOutputSetup gate in other.GateOutputSetups)
			{
				// This virtual call runs inside a constructor, so an override executes before any
				// derived constructor body has set its own fields.
				GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
				// GateOutputSetup's copy constructor leaves ID at 0, so the source gate's ID is
				// restored here, unlike AddCopyOf, which renumbers.
				gateCopy.ID = gate.ID;
				GateOutputSetups.Add(gateCopy);
			}
			// Each element is rebuilt from its Delay, Index and State, so the new lists share no
			// objects with the source.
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
			GateOutputSetup gateOutputSetup = NewGateOutputSetup();
			gateOutputSetup.ID = (GateOutputSetups.LastOrDefault() != null) ? GateOutputSetups.LastOrDefault().ID + 1 : 0;

			GateOutputSetups.Add(gateOutputSetup);
		}

		public void AddCopyOf(GateOutputSetup gateSetup)
		{
			GateOutputSetup gateOutputSetup = CreateCopyGateOutputSetup(gateSetup);
			// A copy gets a fresh ID: with gates 0 and 1 in the list it becomes 2, whatever ID the
			// source gate had.
			gateOutputSetup.ID = (GateOutputSetups.LastOrDefault() != null) ? GateOutputSetups.LastOrDefault().ID + 1 : 0;

			GateOutputSetups.Add(gateOutputSetup);
		}

		public bool Equals(ContextOutputSetup other)
		{
			if (other == null)
				return false;

			if (this == other)
				return true;

			// All three lists are compared position by position, so reordered gates or elements
			// make two contexts unequal even when the scalars match.
			if (GateOutputSetups.SequenceEqual(other.GateOutputSetups) == false)
				return false;

			if (EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups) == false)
				return false;

			if (ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups) == false)
				return false;

			return (ID == other.ID
					&& Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 1e-14)
					&& Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 1e-14)
					&& Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14)
					&& Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14)
					&& Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14));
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
