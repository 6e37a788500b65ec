/*
 * Describes one gate: an ID, an enabled flag, a configuration type, start, range and threshold.
 * The default constructor gives an enabled true-depth gate from 0 over 1000 with threshold 50. The
 * copy constructor duplicates every setting except ID, which owners set afterwards. Equals
 * includes ID, so a copy equals its source only once the IDs match.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R4.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R4.Setup.Outputs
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
            GateStart = 0d;
            GateRange = 1000d;
            Threshold = 50d;
        }

        /// <summary>
        /// ID is left at 0. ContextOutputSetup's copy constructor restores the source ID, while
        /// AddCopyOf assigns one above the last gate instead.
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

            // ID is compared first, so two gates with identical settings but IDs 0 and 1 are
            // unequal.
            return ID == other.ID
                   && GateEnabled == other.GateEnabled
                   && GateConfiguration == other.GateConfiguration
                   && Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 1e-14)
                   && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14);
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
