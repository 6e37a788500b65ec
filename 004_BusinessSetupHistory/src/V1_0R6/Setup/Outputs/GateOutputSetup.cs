/*
 * Describes one gate of an output context: enable flag, configuration, start, range and threshold,
 * plus the ID its context assigns. Defaults come from the parameterless constructor and copies
 * from the copy constructor. Equality covers all fields, including ID.
 */
using System;
using BusinessSetupHistory.V1_0R6.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.Outputs
{
    /// <summary>
    /// Class setup for output setup item gate
    /// </summary>
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        public uint ID;

        public bool GateEnabled;

        public GateConfigurationType GateConfiguration;

        public double GateStart;

        public double GateRange;

        public double Threshold;

        /// <summary>
        /// Defaults are enabled, TrueDepth configuration, start 0, range 1000 and threshold 50. ID
        /// stays 0 until the context's add methods set it.
        /// </summary>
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
            // ID is not copied and stays 0; ContextOutputSetup sets it after each copy.
            GateEnabled = gateSetup.GateEnabled;
            GateConfiguration = gateSetup.GateConfiguration;

            GateStart = gateSetup.GateStart;
            GateRange = gateSetup.GateRange;
            Threshold = gateSetup.Threshold;
        }

        /// <summary>
        /// Compare two instance of the class to know if the are the same in value
        /// </summary>
        public bool Equals(GateOutputSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // ID is compared first and exactly, so two gates with equal settings but IDs 0 and 1
            // differ. The doubles are compared within tolerance.
            return ID == other.ID
                && GateEnabled == other.GateEnabled
                && GateConfiguration == other.GateConfiguration
                && Comparison.AreApproximatelyEqual(GateStart, other.GateStart)
                && Comparison.AreApproximatelyEqual(GateRange, other.GateRange)
                && Comparison.AreApproximatelyEqual(Threshold, other.Threshold);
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
