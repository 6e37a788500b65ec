// GENERATED, DO NOT EDIT!

using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;


namespace BusinessSetupHistory.V1_0R12.Setup.Outputs
{
	/// <summary>
	/// This File was created on 07/01/2020 15:07:05<br />
	/// Contains the description of the Formation laws. <br/>
	/// Describe the context.
	/// </summary>
	public class ContextOutputSetup : IEquatable<ContextOutputSetup>
	{
		public uint ID;
		public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();
		public List<ElementOutputSetup> EmitterElementOutputSetups = new List<ElementOutputSetup>();
		public List<ElementOutputSetup> ReceiverElementOutputSetups = new List<ElementOutputSetup>();
		public double RequestedAScanStart;
		public double RequestedAScanRange;
		public double ProgrammedAScanStart;
		public double ProgrammedAScanRange;
		public double BeamDelay;

		public ContextOutputSetup()
		{
			RequestedAScanStart = 0.0;
			RequestedAScanRange = 3200.0;
			BeamDelay = 0.0;
			ProgrammedAScanStart = 0.0;
			ProgrammedAScanRange = RequestedAScanRange;
		}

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

		protected virtual GateOutputSetup NewGateOutputSetup() => new GateOutputSetup();

		protected virtual GateOutputSetup CreateCopyGateOutputSetup(GateOutputSetup source) =>
			new GateOutputSetup(source);

		public void AddDefaultGate()
		{
			var gate = NewGateOutputSetup();
			gate.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
			GateOutputSetups.Add(gate);
		}

		public void AddCopyOf(GateOutputSetup gateSetup)
		{
			var gate = CreateCopyGateOutputSetup(gateSetup);
			gate.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
			GateOutputSetups.Add(gate);
		}

		public bool Equals(ContextOutputSetup other)
		{
      if ( other == null )
			{
				return false;
			}

			// if they are the same reference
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

			return (
				(ID == other.ID)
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
