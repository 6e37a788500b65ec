// GENERATED, DO NOT EDIT!

using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R12.Setup.Enums;


namespace BusinessSetupHistory.V1_0R12.Setup.Outputs
{
	/// <summary>
	/// This File was created on 07/01/2020 15:07:05<br />
	/// Contains the description of the Formation laws. <br/>
	/// Describe the gate.
	/// </summary>
	public class GateOutputSetup : IEquatable<GateOutputSetup>
	{
		public uint ID;
		public bool GateEnabled;
		public GateConfigurationType GateConfiguration;
		public double GateStart;
		public double GateRange;
		public double Threshold;

		public GateOutputSetup()
		{
			GateEnabled = true;
			GateConfiguration = GateConfigurationType.TrueDepth;
			GateStart = 0.0;
			GateRange = 1000.0;
			Threshold = 50.0;
		}

		public GateOutputSetup(GateOutputSetup gateSetup)
		{
			GateEnabled = gateSetup.GateEnabled;
			GateConfiguration = gateSetup.GateConfiguration;
			GateStart = gateSetup.GateStart;
			GateRange = gateSetup.GateRange;
			Threshold = gateSetup.Threshold;
		}

		public bool Equals(GateOutputSetup other)
		{
			if (other == null)
			{
				return false;
			}

			// if they are the same reference
      if (ReferenceEquals(this, other))
			{
				return true;
			}

			return (
				(ID == other.ID)
				&& (GateEnabled == other.GateEnabled)
				&& (GateConfiguration == other.GateConfiguration)
				&& Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 1e-14)
				&& Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 1e-14)
				&& Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14));
		}

		public override bool Equals(object other)
		{
			return Equals(other as GateOutputSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

	}
}
