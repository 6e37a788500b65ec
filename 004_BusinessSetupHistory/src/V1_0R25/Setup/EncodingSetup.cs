/*
 * Holds the encoder wiring, inspection type and clicker-reset and acquisition-start positions of a
 * setup, and decides whether two such setups are equal. Equals ignores the stored order of the
 * encoder and inspection-encoder lists. It compares the enum exactly and the four positions
 * through Comparison.AreApproximatelyEqual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R25.Setup.Enums;

namespace BusinessSetupHistory.V1_0R25.Setup
{
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
        public InspectionType InspectionType;
        public double ClickerResetScanPosition;
        public double ClickerResetIndexPosition;
        public double AcquisitionStartScanPosition;
        public double AcquisitionStartIndexPosition;

        /// <summary>
        /// Checks stop at the first difference. Both EncoderSetups lists and both
        /// InspectionEncoderSetups lists must be non-null, because LINQ's OrderBy throws on a null
        /// source.
        /// </summary>
        public bool Equals(EncodingSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            //order encoders to be sure if order has changed during the analysis, the comparison returns the good result
            var orderedThisEncoders = EncoderSetups.OrderBy(e => e.Identifier);
            var orderedOtherEncoders = other.EncoderSetups.OrderBy(e => e.Identifier);
            // OrderBy is stable, so two encoders that share an Identifier keep their stored
            // relative order and must still line up pairwise. Each pair is compared with
            // EncoderSetup's own Equals.
            if (!orderedThisEncoders.SequenceEqual(orderedOtherEncoders))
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

            // Sorted by Axis for the same reason as the encoders, so two entries stored in
            // opposite order on each side become the same sequence and compare equal.
            var orderByThisInspectionEncoder = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var oderByOtherInspectionEncoder = other.InspectionEncoderSetups.OrderBy(i => i.Axis);
            bool areAllInspectionEncoderEqual = orderByThisInspectionEncoder.SequenceEqual(oderByOtherInspectionEncoder);
            if (!areAllInspectionEncoderEqual)
                return false;

            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as EncodingSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
