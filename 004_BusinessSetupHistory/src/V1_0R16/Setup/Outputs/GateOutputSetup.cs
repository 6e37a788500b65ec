/*
 * Holds one gate's enable flag, configuration, start, range and threshold, together with an ID. It
 * provides defaults for a new gate and a copy constructor for duplicating one.
 */
using System;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R16.Setup.Enums;

namespace BusinessSetupHistory.V1_0R16.Setup.Outputs
{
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
			GateStart = 0;
			GateRange = 1000;
			Threshold = 50;
		}

		/// <summary>
		/// ID is not copied and stays 0. ContextOutputSetup sets it afterwards, either to the
		/// source's ID or to one past the last gate.
		/// </summary>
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
			if(other == null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			// Because ID takes part, a copy equals its source only once its ID matches.
			return ID == other.ID &&
			       GateEnabled == other.GateEnabled &&
			       GateConfiguration == other.GateConfiguration &&
			       Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 1e-14) &&
			       Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 1e-14) &&
			       Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14);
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
