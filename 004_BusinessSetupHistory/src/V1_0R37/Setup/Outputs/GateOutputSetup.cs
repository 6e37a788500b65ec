/*
 * Holds one gate's enabled flag, configuration, start, range, threshold and soft-processing flag
 * plus a numeric ID, with a default constructor, a copy constructor and value equality that
 * includes the ID.
 */
using BusinessSetupHistory.V1_0R37.Setup.Enums;
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R37.Setup.Outputs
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
            // Defaults give an enabled true-depth gate from 0 over 1000 with threshold 50;
            // SoftProcessed and ID are left at false and 0.
            GateEnabled = true;
            GateConfiguration = GateConfigurationType.TrueDepth;
            GateStart = 0d;
            GateRange = 1000d;
            Threshold = 50d;
        }

        public GateOutputSetup(GateOutputSetup gateSetup)
        {
            // ID is not copied and stays 0; ContextOutputSetup's copy constructor and AddCopyOf
            // set it afterwards.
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

            // ID counts toward equality, so two gates with identical settings but IDs 0 and 1 are
            // unequal.
            return ID == other.ID &&
                   GateEnabled == other.GateEnabled &&
                   GateConfiguration == other.GateConfiguration &&
                   Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 1e-14) &&
                   Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14) &&
                   SoftProcessed == other.SoftProcessed;
        }

        public override bool Equals(object other)
        {
            // Null or another type becomes null and yields false.
            return Equals(other as GateOutputSetup);
        }

        // [Optimization] Comphreensive over-ride GetHashCode not required
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
