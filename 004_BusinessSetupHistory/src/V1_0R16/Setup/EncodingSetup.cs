using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R16.Setup
{
    /// <summary>
    /// Encoders, inspection type, clicker reset positions and the encoder assigned to each axis.
    /// </summary>
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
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

            // Sorting by Identifier makes list order irrelevant. OrderBy is stable, so encoders
            // sharing an Identifier keep their list order and must appear in the same order on
            // both sides.
            var encSetup1 = from e in this.EncoderSetups
                            orderby e.Identifier
                            select e;

            var encSetup2 = from e in other.EncoderSetups
                            orderby e.Identifier
                            select e;

            if (!encSetup1.SequenceEqual(encSetup2))
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            // Both clicker positions use the library's default tolerance rather than
            // DoublePrecision.
            if (!ClickerResetScanPosition.AreApproximatelyEqual(other.ClickerResetScanPosition))
            {
                return false;
            }

            if (!ClickerResetIndexPosition.AreApproximatelyEqual(other.ClickerResetIndexPosition))
            {
                return false;
            }

            // Sorted by Axis for the same reason, so axis assignments may be listed in any order.
            var inspectEncSetup1 = from i in InspectionEncoderSetups
                                   orderby i.Axis
                                   select i;

            var inspectEncSetup2 = from i in other.InspectionEncoderSetups
                                   orderby i.Axis
                                   select i;

            return inspectEncSetup1.SequenceEqual(inspectEncSetup2);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as EncodingSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gets the encoder setup.
        /// </summary>
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();

        /// <summary>
        /// Gets the encoding type interpreted by the instrument.
        /// </summary>
        public Enums.InspectionType InspectionType;

        /// <summary>
        /// Value of the clicker reset position for the scan axis,
        /// depending on the direction
        /// </summary>
        public double ClickerResetScanPosition;

        /// <summary>
        /// Value of the clicker reset position for the index axis,
        /// depending on the direction
        /// </summary>
        public double ClickerResetIndexPosition;

        /// <summary>
        /// Gets the setup of each axis
        /// </summary>
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
    }
}
