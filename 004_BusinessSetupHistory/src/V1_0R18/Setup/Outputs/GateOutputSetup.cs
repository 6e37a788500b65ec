/*
 * Holds one gate's enable flag, configuration, start, range and threshold together with an ID, and
 * supplies the defaults and the copy constructor used by ContextOutputSetup. Equality includes the
 * ID, so two gates with the same settings but different IDs are unequal.
 */
using System;
using BusinessSetupHistory.V1_0R18.Setup.Enums;
using BusinessSetupHistory.V1_0R17.Setup.Outputs;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R18.Setup.Outputs
{
	[Serializable]
	public class GateOutputSetup : IEquatable<GateOutputSetup>
	{
		public uint ID;
        public bool GateEnabled;
        public GateConfigurationType GateConfiguration;
        public double GateStart;
        public double GateRange;
        public double Threshold;

        /// <summary>
        /// A default gate is enabled and uses TrueDepth, starting at 0 with range 1000 and
        /// threshold 50. ID keeps its default of 0 until the caller sets it.
        /// </summary>
        public GateOutputSetup()
        {
            GateEnabled = true;
            GateConfiguration = GateConfigurationType.TrueDepth;
            GateStart = 0;
            GateRange = 1000;
            Threshold = 50;
        }

        /// <summary>
        /// Copies every setting except ID, which stays 0. ContextOutputSetup then either restores
        /// the source ID or assigns one past the last gate's ID.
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
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // ID, the flag and the enum compare exactly, while the three doubles use the 1e-14
            // tolerance.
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
