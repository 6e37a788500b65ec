/*
 * Holds one gate's ID, enabled flag, configuration, start, range, threshold and soft-processing
 * flag. It has defaults for new gates, a copy constructor and field-by-field equality.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R30.Setup.Enums;

namespace BusinessSetupHistory.V1_0R30.Setup.Outputs
{
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        #region Public Attributes

        public uint ID;

        public bool GateEnabled;

        public GateConfigurationType GateConfiguration;

        public double GateStart;

        public double GateRange;

        public double Threshold;
        public bool SoftProcessed;

        #endregion

        #region Public Methods

        /// <summary>
        /// New gates start enabled in true-depth configuration with start 0, range 1000 and
        /// threshold 50. SoftProcessed and ID keep their defaults, false and 0.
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
        /// Copies every setting except ID, which stays 0; callers such as ContextOutputSetup assign
        /// it afterwards.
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

            // ID takes part, so a copy equals its source only once its ID is set to the same
            // value. The doubles use Comparison's tolerance.
            return ID == other.ID &&
                   GateEnabled == other.GateEnabled &&
                   GateConfiguration == other.GateConfiguration &&
                   Comparison.AreApproximatelyEqual(GateStart, other.GateStart) &&
                   Comparison.AreApproximatelyEqual(GateRange, other.GateRange) &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold) &&
                   SoftProcessed == other.SoftProcessed;
        }

        public override bool Equals(Object other)
        {
            // Null or another type returns false.
            return Equals(other as GateOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
