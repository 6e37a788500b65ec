using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R45.Setup.Enums;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    /// <summary>
    /// Curve family, curve type and user curve offsets that set the compliance reference of a
    /// context group.
    /// </summary>
    public class ComplianceSetup : IEquatable<ComplianceSetup>
    {
        /// <summary>
        ///     Defines the family of the curve.
        ///     e.g.
        ///     DAC      => Distance Amplitude Correction
        ///     TCG      => Time Corrected Gain
        ///     Ladder   => ...
        ///     LTCG     => Linear Time Corrected Gain
        /// </summary>
        public CurveFamilyType CurveFamily;

        /// <summary>
        ///     Defines the curve used for the current reference amplitude, hence the type of measurement we are performing.
        ///     e.g.
        ///     FlawDac  => DAC used to quantify a flaw amplitude, gain or percentage
        ///     BackWall => Gain used to make sure that we are having a backwall echo
        ///     SNR      => Gain used to make sure that the Signal to Noise Ratio is acceptable
        /// </summary>
        public CurveType CurveType;

        /// <summary>
        ///     Defines the offset of the user defined curves
        /// </summary>
        public List<double> Offsets = new List<double>();

        public bool Equals(ComplianceSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Counts are checked first so that the indexed loop below never reads past the end of
            // other.Offsets. A null Offsets list on either side throws.
            if (Offsets.Count() != other.Offsets.Count)
            {
                return false;
            }

            var equality = CurveFamily == other.CurveFamily && CurveType == other.CurveType;

            // Offsets are compared position by position, so the same values in a different order
            // are unequal. Each pair uses the library's default tolerance, not
            // BusinessSetup.DoublePrecision.
            for (int i = 0; i < Offsets.Count(); ++i)
            {
                equality &= Comparison.AreApproximatelyEqual(Offsets[i], other.Offsets[i]);
            }

            return equality;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ComplianceSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
