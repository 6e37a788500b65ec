/*
 * Configures one context: requested and programmed A-scan start and range, a beam delay, its
 * gates, and its emitter and receiver element lists. Gates come from virtual factories and are
 * numbered past the last gate's ID. Equality compares the three lists in order and the scalars
 * within 1e-14.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R16.Setup.Enums;

namespace BusinessSetupHistory.V1_0R16.Setup.Outputs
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
		/// The programmed range starts equal to the requested one, so a new context reads start 0
		/// and range 3200 for both.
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
			// The gate copy constructor leaves ID at 0, so the source's ID is written back to keep
			// the copied gates numbered as before.
			foreach (GateOutputSetup gate in other.GateOutputSetups)
			{
				// This virtual call runs from a constructor, so an override in a derived class
				// runs before that class's constructor body.
				GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
				gateCopy.ID = gate.ID;
				GateOutputSetups.Add(gateCopy);
			}
			// Each element is rebuilt as a new ElementOutputSetup, so later edits to the copy do
			// not reach the source. These lists replace the empty ones created by the field
			// initializers.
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
			var gateSetup = NewGateOutputSetup();
			// Numbered like contexts in a group: 0 on an empty list, otherwise the last gate's ID
			// plus one.
			gateSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
			GateOutputSetups.Add(gateSetup);
		}

		/// <summary>
		/// The copy gets a fresh ID rather than the source gate's, unlike gates copied by the copy
		/// constructor.
		/// </summary>
		public void AddCopyOf(GateOutputSetup gateSetup)
		{
			var contextGateSetup = CreateCopyGateOutputSetup(gateSetup);
			contextGateSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
			GateOutputSetups.Add(contextGateSetup);
		}
	
		public bool Equals(ContextOutputSetup other)
		{
			if(other == null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			// Gates are compared first, then emitters, then receivers, each in list order, before
			// the scalar fields.
			if(!GateOutputSetups.SequenceEqual(other.GateOutputSetups))
			{
				return false;
			}

			if(!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups))
			{
				return false;
			}

			if(!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups))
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
