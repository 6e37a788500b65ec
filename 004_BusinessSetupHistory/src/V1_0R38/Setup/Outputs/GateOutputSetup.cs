/*
 * Holds one gate's enabled flag, configuration, start, range, threshold, SoftProcessed flag and
 * ID. The default constructor fills in starting values, and the copy constructor copies every
 * field except ID. Equality compares every field, with the doubles compared approximately.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R38.Setup.Enums;


namespace BusinessSetupHistory.V1_0R38.Setup.Outputs
{
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        public Boolean GateEnabled;
        public GateConfigurationType GateConfiguration;
        public Double GateStart;
        public Double GateRange;
        public Double Threshold;
        public Boolean SoftProcessed;
        public UInt32 ID;

        /// <summary>
        /// SoftProcessed is left false and ID 0. A containing ContextOutputSetup overwrites the ID
        /// when it appends the gate.
        /// </summary>
        public GateOutputSetup()
        {
            GateEnabled = true;
            GateConfiguration = GateConfigurationType.TrueDepth;
            GateStart = 0.0;
            GateRange = 1000.0;
            Threshold = 50.0;
        }

        /// <summary>
        /// ID is not copied and stays 0. ContextOutputSetup's copy constructor sets it to the
        /// source gate's ID, and its AddCopyOf sets it to the next ID.
        /// </summary>
        public GateOutputSetup(GateOutputSetup gateSetup)
        {
            this.GateEnabled = gateSetup.GateEnabled;
            this.GateConfiguration = gateSetup.GateConfiguration;
            this.GateStart = gateSetup.GateStart;
            this.GateRange = gateSetup.GateRange;
            this.Threshold = gateSetup.Threshold;
            this.SoftProcessed = gateSetup.SoftProcessed;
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

            // ID is part of equality, so two gates with identical settings but different IDs are
            // unequal.
            return
                this.ID == other.ID &&
                this.GateEnabled == other.GateEnabled &&
                this.GateConfiguration == other.GateConfiguration &&
                Comparison.AreApproximatelyEqual(this.GateStart, other.GateStart) &&
                Comparison.AreApproximatelyEqual(this.GateRange, other.GateRange) &&
                Comparison.AreApproximatelyEqual(this.Threshold, other.Threshold) &&
                this.SoftProcessed == other.SoftProcessed;
        }

        public override bool Equals(Object other)
        {
            return Equals(other as GateOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
