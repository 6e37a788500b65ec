/*
 * Stores one gate's ID, enabled flag, configuration type, start, range, threshold and
 * soft-processing flag, and compares gates over all seven. A default gate is enabled and
 * TrueDepth, with start 0, range 1000, threshold 50 and soft processing off. The copy constructor
 * copies everything but the ID.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R32.Setup.Enums;

/// <summary>
/// Phasers 3rd V1_0R32 Business Layer
/// </summary>
namespace BusinessSetupHistory.V1_0R32.Setup.Outputs
{
    /// <summary>
    /// class for defining Gate output setup
    /// </summary>
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        public uint ID = 0;

        public bool GateEnabled = true;

        public GateConfigurationType GateConfiguration = GateConfigurationType.TrueDepth;

        public double GateStart = 0;

        public double GateRange = 1000;

        public double Threshold = 50;

        public bool SoftProcessed = false;

        public GateOutputSetup()
        {
            // These assignments repeat the field initializers, and SoftProcessed stays false from
            // its own initializer.
            GateEnabled = true;
            GateConfiguration = GateConfigurationType.TrueDepth;
            GateStart = 0;
            GateRange = 1000;
            Threshold = 50;
        }
        /// <summary>
        /// ID keeps its initializer value of 0. A caller that needs the copy to equal its source
        /// sets ID afterwards, as ContextOutputSetup's copy constructor does.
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

            // ID is compared first, so two gates with identical settings but different IDs are
            // unequal. The three doubles use the 1e-14 tolerance passed to Comparison.
            return (ID == other.ID)
                   && GateEnabled.Equals(other.GateEnabled)
                   && (GateConfiguration == other.GateConfiguration)
                   && Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 0.0000000000000100)
                   && Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 0.0000000000000100)
                   && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 0.0000000000000100)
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
