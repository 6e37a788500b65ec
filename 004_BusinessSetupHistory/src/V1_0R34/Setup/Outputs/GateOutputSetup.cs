/*
 * Describes one gate of a context output: an ID, an enabled flag, a configuration type, a start, a
 * range, a threshold and a soft-processing flag. New gates start enabled with a TrueDepth
 * configuration, start 0, range 1000 and threshold 50. The copy constructor copies everything but
 * the ID.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R34.Setup.Enums;

namespace BusinessSetupHistory.V1_0R34.Setup.Outputs
{
	public class GateOutputSetup : IEquatable<GateOutputSetup>
	{
		public uint ID;
		public bool GateEnabled;
		public GateConfigurationType GateConfiguration;
		public double GateStart;
		public double GateRange;
		public double Threshold;
		/// <summary>
		/// The default constructor leaves this false.
		/// </summary>
		public bool SoftProcessed;

		public GateOutputSetup()
		{
			GateEnabled = true;
			GateConfiguration = GateConfigurationType.TrueDepth;
			GateStart = 0;
			GateRange = 1000;
			Threshold = 50.0;
		}

		/// <summary>
		/// ID stays 0 here; ContextOutputSetup sets it after the copy is made.
		/// </summary>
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
			if (other == null)
				return false;

			if (this == other)
				return true;

			// ID takes part in equality, so two gates with the same settings but different IDs are
			// not equal.
			return (ID == other.ID
					&& GateEnabled == other.GateEnabled
					&& GateConfiguration == other.GateConfiguration
					&& Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 1e-14)
					&& Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 1e-14)
					&& Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14)
					&& SoftProcessed == other.SoftProcessed);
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
