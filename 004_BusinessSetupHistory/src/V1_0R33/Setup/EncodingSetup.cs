/*
 * Holds the encoders, the inspection encoders, the inspection type and the clicker-reset and
 * acquisition-start positions, and compares two such setups by value. Equals checks the cheap
 * cases first and returns false at the first difference it finds, ending with the inspection
 * encoder list.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R33.Setup.Enums;

#endregion

namespace BusinessSetupHistory.V1_0R33.Setup
{
    /// <summary>
    ///     EncodingSetup class.
    /// </summary>
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
        #region Public Fields

        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();

        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();

        public InspectionType InspectionType;

        public double ClickerResetScanPosition;

        public double ClickerResetIndexPosition;

        public double AcquisitionStartScanPosition;

        public double AcquisitionStartIndexPosition;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Check all parameters and return true if Setup are equals.
        /// </summary>
        /// <param name="other">Setup to compare.</param>
        public bool Equals(EncodingSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // The same instance returns early and skips the list sorting below.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both lists are sorted by Identifier before comparing, so the order of encoders in
            // the list does not matter, while lists of different length are unequal. OrderBy is
            // stable, so encoders that share an Identifier are compared in their original order.
            if (!EncoderSetups.OrderBy(e => e.Identifier).SequenceEqual(other.EncoderSetups.OrderBy(e => e.Identifier)))
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            // The four positions use the two-argument AreApproximatelyEqual overload, not
            // DoublePrecision.
            if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartScanPosition, other.AcquisitionStartScanPosition))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartIndexPosition, other.AcquisitionStartIndexPosition))
            {
                return false;
            }

            // Inspection encoders are likewise ordered, by Axis, before a pairwise comparison.
            return InspectionEncoderSetups.OrderBy(i => i.Axis).SequenceEqual(other.InspectionEncoderSetups.OrderBy(i => i.Axis));
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // Arguments that are not an EncodingSetup become null and so compare unequal.
            return Equals(other as EncodingSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
