/*
 * Holds the encoders, the inspection type, the clicker reset and acquisition start positions, the
 * per-axis inspection encoders and the scan deck. Two encodings compare equal regardless of the
 * order of their encoder lists. Equals sorts both encoder lists, checks the fields one at a time
 * with early returns, and ends with the scan deck.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup.Enums;

namespace Minoza.BusinessCore.Setup
{
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
        #region Internal Variables

        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public InspectionType InspectionType;
        public double ClickerResetScanPosition;
        public double ClickerResetIndexPosition;
        public double AcquisitionStartScanPosition;
        public double AcquisitionStartIndexPosition;
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
        public ScanDeckSetup ScanDeckSetup = new ScanDeckSetup();

        #endregion

        #region IEquatable<EncodingSetup> methods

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

            // Sorting by Identifier makes list order irrelevant, so encoders listed as IDs 2,1 and
            // as 1,2 compare equal. OrderBy is stable, so duplicate IDs keep their list order and
            // must then line up in that order.
            var otherEncoders = other.EncoderSetups.OrderBy(e => e.Identifier);
            var encoders = EncoderSetups.OrderBy(e => e.Identifier);

            if (!encoders.SequenceEqual(otherEncoders))
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            // The positions use the two-argument approximate overload, and each returns on the
            // first mismatch.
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

            // The inspection encoders are sorted the same way, here by Axis, before the
            // element-wise comparison.
            var otherInspectionEncoders = other.InspectionEncoderSetups.OrderBy(i => i.Axis);
            var inspectionEncoders = InspectionEncoderSetups.OrderBy(i => i.Axis);
            if (!inspectionEncoders.SequenceEqual(otherInspectionEncoders))
            {
                return false;
            }

            // Static Equals tolerates a null scan deck on both sides.
            return Equals(ScanDeckSetup, other.ScanDeckSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as EncodingSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps equal encodings on equal hashes, which field hashes could not
            // promise with sorted lists and approximate doubles.
            return 0;
        }
        #endregion
    }
}
