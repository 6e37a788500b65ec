/*
 * Groups encoding parameters: the encoder list, the axis-to-encoder bindings, the inspection type,
 * and the clicker-reset and acquisition-start positions. Equals treats both lists as unordered by
 * comparing sorted views of them. It checks each position within the AreApproximatelyEqual default
 * tolerance.
 */
namespace BusinessSetupHistory.V1_0R40.Setup
{
    using BusinessSetupHistory.V1_0R40.Setup.Enums;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BaseUtil.Net.Math;

    /// <summary>
    /// Regroups all encoding parameters.
    /// </summary>
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
        #region Members

        public InspectionType InspectionType;

        /// <summary>
        /// Order is not significant here: Equals sorts by Identifier before comparing.
        /// </summary>
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();

        /// <summary>
        /// Order is not significant here: Equals sorts by Axis before comparing.
        /// </summary>
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();

        public double ClickerResetScanPosition;

        public double ClickerResetIndexPosition;

        public double AcquisitionStartScanPosition;

        public double AcquisitionStartIndexPosition;
        #endregion Members

        #region IEquatable
        public bool Equals(EncodingSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // OrderBy leaves the lists untouched and sorts lazily when SequenceEqual enumerates.
            // Because it is a stable sort, encoders sharing an Identifier keep their list order
            // and must line up in that order on both sides. Example: encoders [2, 1] and [1, 2]
            // match when the pairs with equal Identifier have equal fields.
            var esThis = this.EncoderSetups.OrderBy(e => e.Identifier);
            var esOther = other.EncoderSetups.OrderBy(e => e.Identifier);
            if (!esThis.SequenceEqual(esOther))
            {
                return false;
            }

            // The scalar checks follow the encoder list, and each returns false at the first
            // difference.
            if (this.InspectionType != other.InspectionType)
            {
                return false;
            }

            if (!ClickerResetScanPosition.AreApproximatelyEqual(other.ClickerResetScanPosition))
            {
                return false;
            }

            if (!ClickerResetIndexPosition.AreApproximatelyEqual(other.ClickerResetIndexPosition))
            {
                return false;
            }

            if (!AcquisitionStartScanPosition.AreApproximatelyEqual(other.AcquisitionStartScanPosition))
            {
                return false;
            }

            if (!AcquisitionStartIndexPosition.AreApproximatelyEqual(other.AcquisitionStartIndexPosition))
            {
                return false;
            }

            // Axis bindings are compared last, also after sorting, so bindings listed in different
            // orders still match.
            var axesThis = this.InspectionEncoderSetups.OrderBy(i => i.Axis);
            var axesOther = other.InspectionEncoderSetups.OrderBy(i => i.Axis);
            return axesThis.SequenceEqual(axesOther);
        }

        public override bool Equals(object other)
        {
            return Equals(other as EncodingSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion IEquatable
    }
}
