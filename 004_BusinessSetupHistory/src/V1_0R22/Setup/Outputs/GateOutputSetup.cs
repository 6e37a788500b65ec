using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R22.Setup.Outputs
{
    /// <summary>
    /// Describes one gate: ID, enabled flag, configuration type, start, range, threshold and
    /// soft-processed flag. Equality includes the ID, so two gates with identical settings but
    /// different IDs are unequal.
    /// </summary>
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        public uint ID;

        public bool GateEnabled;

        public Enums.GateConfigurationType GateConfiguration;

        public double GateStart;

        public double GateRange;

        public double Threshold;

        public bool SoftProcessed;

        /// <summary>
        /// Defaults to an enabled TrueDepth gate with start 0, range 1000 and threshold 50.
        /// SoftProcessed stays false and ID stays 0.
        /// </summary>
        public GateOutputSetup()
        {
            GateEnabled = true;
            GateConfiguration = Enums.GateConfigurationType.TrueDepth;
            GateStart = 0;
            GateRange = 1000;
            Threshold = 50;
        }

        /// <summary>
        /// Copies every setting except ID, which stays 0; ContextOutputSetup sets it after copying.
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
                   && GateStart.AreApproximatelyEqual(other.GateStart, 1e-14)
                   && GateRange.AreApproximatelyEqual(other.GateRange, 1e-14)
                   && Threshold.AreApproximatelyEqual(other.Threshold, 1e-14)
                   && SoftProcessed == other.SoftProcessed;
        }

        public override bool Equals(object other) => Equals(other as GateOutputSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
