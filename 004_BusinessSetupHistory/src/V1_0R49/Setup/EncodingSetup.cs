/*
 * Gathers the encoder setups, the inspection type, the clicker-reset and acquisition-start
 * positions, the encoder assigned to each inspection axis, and the scan deck setup. Equals ignores
 * the order of both lists: it sorts the encoders by Identifier and the axis assignments by Axis
 * and then compares them pairwise. The scalar positions are checked with the comparison helper's
 * default tolerance, and each check returns early on a mismatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R49.Setup
{
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
        #region Class Members

        // Holds the current encoder setups
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();

        //EncodingSetup related configurations
        public Enums.InspectionType InspectionType;
        public double ClickerResetScanPosition;
        public double ClickerResetIndexPosition;
        public double AcquisitionStartScanPosition;
        public double AcquisitionStartIndexPosition;
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
        public ScanDeckSetup ScanDeckSetup = new ScanDeckSetup();

        #endregion

        #region Comparison

        public bool Equals(EncodingSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Example: encoder lists with identifiers [2, 1] and [1, 2] compare equal. OrderBy is
            // a stable sort, so when two encoders share an Identifier, their original list order
            // decides how they are paired.
            IOrderedEnumerable<EncoderSetup> orderedEncoderSetups = EncoderSetups.OrderBy(e => e.Identifier);
            IOrderedEnumerable<EncoderSetup> orderedOtherEncoderSetups = other.EncoderSetups.OrderBy(e => e.Identifier);

            if (!orderedEncoderSetups.SequenceEqual(orderedOtherEncoderSetups))
                return false;

            if (InspectionType != other.InspectionType)
                return false;

            if (!Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition))
                return false;

            if (!Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition))
                return false;

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartScanPosition, other.AcquisitionStartScanPosition))
                return false;

            if (!Comparison.AreApproximatelyEqual(AcquisitionStartIndexPosition, other.AcquisitionStartIndexPosition))
                return false;

            // These sorts are built only after every earlier check has passed, so no time is spent
            // sorting when an earlier field already differs.
            var orderedIes = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var orderedOtherIes = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            // ScanDeckSetup goes through static object.Equals, so two nulls compare equal.
            return orderedIes.SequenceEqual(orderedOtherIes) && Equals(this.ScanDeckSetup, other.ScanDeckSetup);
        }


        public override bool Equals(object other)
        {
            return Equals(other as EncodingSetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        #endregion
    }
}
