/*
 * Describes one gate: whether it is enabled, its configuration type, start, range, threshold and a
 * soft-processing flag, along with an ID its owner assigns. The default constructor gives an
 * enabled TrueDepth gate starting at 0 with range 1000 and threshold 50, and SoftProcessed keeps
 * the bool default of false. Equality needs an exact ID, flags and configuration, and the three
 * doubles within 1e-14.
 */
using System;
using BusinessSetupHistory.V1_0R39.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup.Outputs
{
    public class GateOutputSetup : IEquatable<GateOutputSetup>
    {
        #region Constructors and Destructors
        public GateOutputSetup()
        {
            GateStart = 0;
            GateRange = 1000;
            Threshold = 50;

            GateEnabled = true;
            GateConfiguration = GateConfigurationType.TrueDepth;
        }

        /// <summary>
        /// ID is not copied: ContextOutputSetup's copy constructor restores it and AddCopyOf
        /// renumbers it, so a copy made directly here has ID 0. A null source throws
        /// NullReferenceException.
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
        #endregion

        #region Public Methods
        public bool Equals(GateOutputSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Since ID takes part in equality, two gates with identical settings but different IDs
            // are not equal.
            return (ID == other.ID)
                   && (GateEnabled == other.GateEnabled)
                   && (GateConfiguration == other.GateConfiguration)
                   && (Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 1e-14))
                   && (Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 1e-14))
                   && (Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14))
                   && (SoftProcessed == other.SoftProcessed);
        }

        public override bool Equals(Object other)
        {
            return Equals(other as GateOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Public Fields
        public uint ID;
        public bool GateEnabled;
        public GateConfigurationType GateConfiguration;
        public double GateStart;
        public double GateRange;
        public double Threshold;
        public bool SoftProcessed;
        #endregion
    }
}
