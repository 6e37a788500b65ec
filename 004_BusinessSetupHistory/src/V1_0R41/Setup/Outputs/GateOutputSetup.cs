/*
 * Describes one gate: its ID, enabled flag, configuration type, start, range, threshold and a
 * soft-processing flag. Equality requires a matching ID, flags and configuration, and compares the
 * three doubles approximately at 1e-14.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.Enums;

namespace BusinessSetupHistory.V1_0R41.Setup.Outputs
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

        /// <summary>
        /// Defaults to an enabled TrueDepth gate starting at 0 with range 1000 and threshold 50.
        /// SoftProcessed and ID keep their default values of false and 0.
        /// </summary>
        public GateOutputSetup()
        {
            GateEnabled = true;
            GateConfiguration = GateConfigurationType.TrueDepth;
            GateStart = 0d;
            GateRange = 1000d;
            Threshold = 50d;
        }


        /// <summary>
        /// Copies every field except ID, which stays 0. Callers such as ContextOutputSetup assign
        /// it afterwards, so a copy compares unequal to its source until its ID matches.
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
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return ID == other.ID
                && GateEnabled == other.GateEnabled
                && GateConfiguration == other.GateConfiguration
                && Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 1e-14)
                && Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 1e-14)
                && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14)
                && SoftProcessed == other.SoftProcessed;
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
