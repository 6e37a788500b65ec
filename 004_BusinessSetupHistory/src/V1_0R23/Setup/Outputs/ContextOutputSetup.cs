/*
 * Describes one output context: its gates, its emitter and receiver element outputs, the requested
 * and programmed A-scan windows, and a beam delay. Gates are added as defaults or copies through
 * virtual factories and numbered one past the last gate's ID. The copy constructor clones every
 * list so that a copy can be edited without touching its source. Equality compares all three lists
 * in order, then the ID exactly and the five doubles approximately.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R23.Setup.Outputs
{
	public class ContextOutputSetup : System.IEquatable<ContextOutputSetup>
	{
		public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();
		public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
		public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();

		public uint ID;
		public double RequestedAScanStart;
		public double RequestedAScanRange;
		public double ProgrammedAScanStart;
		public double ProgrammedAScanRange;
		public double BeamDelay;

		public ContextOutputSetup()
		{
			// A new context requests a window starting at 0 with range 3200, and the programmed
			// window starts out equal to it. BeamDelay is 0, and ID stays 0 for the owning group
			// to assign.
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
				// The copy goes through the virtual factory, so a derived override runs here,
				// before any derived constructor body.
				GateOutputSetup gateCopy = CreateCopyGateOutputSetup(gate);
				// GateOutputSetup's copy constructor leaves ID at 0, so the source ID is set here
				// to keep each copied gate equal to its original.
				gateCopy.ID = gate.ID;
				GateOutputSetups.Add(gateCopy);
			}
			// New element objects replace the field-initialized lists, so later edits to either
			// context's elements stay separate.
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
			// An empty gate list yields ID 0, and a list whose last gate has ID 2 gives the new
			// gate 3.
			gateSetup.ID = (uint)(((int?)GateOutputSetups.LastOrDefault()?.ID ?? -1) + 1);
			GateOutputSetups.Add(gateSetup);
		}

		public void AddCopyOf(GateOutputSetup gateSetup)
		{
			var copyGate = CreateCopyGateOutputSetup(gateSetup);
			copyGate.ID = (uint)(((int?)GateOutputSetups.LastOrDefault()?.ID ?? -1) + 1);
			GateOutputSetups.Add(copyGate);
		}

		public bool Equals(ContextOutputSetup other)
		{
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;

			// Gate IDs take part through GateOutputSetup.Equals, so reordering or renumbering
			// gates makes two contexts unequal.
			if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups)) return false;
			if (!EmitterElementOutputSetups.SequenceEqual(other.EmitterElementOutputSetups)) return false;
			if (!ReceiverElementOutputSetups.SequenceEqual(other.ReceiverElementOutputSetups)) return false;

			return ID.Equals(other.ID)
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
