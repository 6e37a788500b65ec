/*
 * Holds the encoder list, the list of inspection-axis encoders, the inspection type and the two
 * clicker reset offsets, and decides when two encoding setups are equal. Equals sorts both lists
 * before comparing them, so the order in which entries were added does not matter, and it returns
 * at the first difference it finds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R20.Setup.Enums;

namespace BusinessSetupHistory.V1_0R20.Setup
{
    /// <summary>
    /// EncodingSetup
    /// </summary>
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();

        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();

        public InspectionType InspectionType;

        /// <summary>
        /// The position offset in mm of the scan clicker. (calibration reference)
        /// </summary>
        public double ClickerResetScanPosition;

        /// <summary>
        /// The position offset in mm of the index clicker. (calibration reference)
        /// </summary>
        public double ClickerResetIndexPosition;

        public bool Equals(EncodingSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // OrderBy is deferred and stable: the sorting runs inside SequenceEqual, and entries
            // with the same Identifier keep their list order.
            IOrderedEnumerable<EncoderSetup> encoderGomSettings = this.EncoderSetups.OrderBy(e => e.Identifier);
            IOrderedEnumerable<EncoderSetup> otherEncoderGomSettings = other.EncoderSetups.OrderBy(e => e.Identifier);

            // Needs equal counts and pairwise equal encoder entries; after sorting, [id 2, id 1]
            // matches [id 1, id 2].
            if (!encoderGomSettings.SequenceEqual(otherEncoderGomSettings))
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            // Called without an explicit tolerance, unlike the double comparisons elsewhere that
            // pass BusinessSetup.DoublePrecision.
            if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition))
            {
                return false;
            }

            if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition))
            {
                return false;
            }

            // Inspection encoders are matched after sorting by Axis, so two lists holding the same
            // axes in a different order compare equal.
            IOrderedEnumerable<InspectionEncoderSetup> inspectionEncoderGomSettings = this.InspectionEncoderSetups.OrderBy(i => i.Axis);
            IOrderedEnumerable<InspectionEncoderSetup> otherInspectionEncoderGomSettings = other.InspectionEncoderSetups.OrderBy(i => i.Axis);
            return inspectionEncoderGomSettings.SequenceEqual(otherInspectionEncoderGomSettings);
        }

        public override bool Equals(object other)
        {
            return Equals(other as EncodingSetup);
        }

        /// <summary>
        /// Returns the object-identity hash rather than one built from the compared fields.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
