/*
 * Describes one gate: its ID, enabled flag, configuration, start, range, threshold and
 * soft-processing flag. The default constructor gives an enabled true-depth gate starting at 0
 * with range 1000 and threshold 50. The copy constructor copies every setting except the ID, which
 * callers assign afterwards.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R23.Setup.Enums;

namespace BusinessSetupHistory.V1_0R23.Setup.Outputs
{
	public class GateOutputSetup : IEquatable<GateOutputSetup>
	{
		public uint ID;
		public bool GateEnabled;
		public GateConfigurationType GateConfiguration;
		public double GateStart;
		public double GateRange;
		public double Threshold;
		public bool SoftProcessed;

		public GateOutputSetup()
		{
			GateEnabled = true;
			GateConfiguration = GateConfigurationType.TrueDepth;
			GateStart = 0;
			GateRange = 1000;
			Threshold = 50;
		}

		public GateOutputSetup(GateOutputSetup gateSetup)
		{
			GateEnabled = gateSetup.GateEnabled;
			GateConfiguration = gateSetup.GateConfiguration;
			GateStart = gateSetup.GateStart;
			GateRange = gateSetup.GateRange;
			Threshold = gateSetup.Threshold;
			SoftProcessed = gateSetup.SoftProcessed;
		}

		public bool Equals(GateOutputSetup other)
		{
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;
			// ID takes part, so two gates with identical settings but different IDs are not equal.
			// Start, range and threshold are compared approximately.
			return ID.Equals(other.ID) && GateEnabled.Equals(other.GateEnabled)
			                           && GateConfiguration.Equals(other.GateConfiguration)
			                           && Comparison.AreApproximatelyEqual(GateStart, other.GateStart)
			                           && Comparison.AreApproximatelyEqual(GateRange, other.GateRange)
			                           && Comparison.AreApproximatelyEqual(Threshold, other.Threshold)
			                           && SoftProcessed.Equals(other.SoftProcessed);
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
