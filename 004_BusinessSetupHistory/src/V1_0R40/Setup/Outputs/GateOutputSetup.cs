/*
 * Holds one gate's ID, enabled flag, configuration, start, range, threshold and soft-processing
 * flag, with a default constructor, a copy constructor and value equality.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R40.Setup.Enums;

namespace BusinessSetupHistory.V1_0R40.Setup.Outputs
{
    public class GateOutputSetup: IEquatable<GateOutputSetup>
    {
        public uint ID;

        public bool GateEnabled;
        public GateConfigurationType GateConfiguration;

        public double GateStart;
        public double GateRange;
        public double Threshold;

        public bool SoftProcessed;

        /// <summary>
        /// A default gate is enabled in true-depth mode, starting at 0 with range 1000 and
        /// threshold 50; ID and SoftProcessed keep their defaults of 0 and false.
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
        /// The copy takes every value except ID, which stays 0. Since Equals compares ID, a fresh
        /// copy of a gate with ID 3 does not equal its source until a caller assigns the ID.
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

            // Doubles use a 1e-14 tolerance argument; every other field must match exactly.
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
