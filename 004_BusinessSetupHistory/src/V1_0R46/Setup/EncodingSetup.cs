/*
 * Holds an encoding configuration (encoder lists, inspection type, clicker reset and acquisition
 * start positions, inspection encoder lists and a scan deck setup) and defines value equality over
 * it. Equals compares each list regardless of order by sorting both sides on a key and then
 * comparing them pairwise with SequenceEqual. Positions are compared with approximate equality.
 * GetHashCode returns a constant, so any two instances that Equals treats as equal always share a
 * hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R46.Setup.Enums;

namespace BusinessSetupHistory.V1_0R46.Setup
{
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        public InspectionType InspectionType;
        public double ClickerResetScanPosition;
        public double ClickerResetIndexPosition;
        public double AcquisitionStartScanPosition;
        public double AcquisitionStartIndexPosition;
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
        public ScanDeckSetup ScanDeckSetup = new ScanDeckSetup();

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

            // Sorting both lists by Identifier makes the comparison ignore list order. OrderBy is
            // stable, so entries that share an Identifier keep their original relative order and
            // must line up that way on both sides.
            var thisEncoderSetups = EncoderSetups.OrderBy(e => e.Identifier);
            var otherEncoderSetups = other.EncoderSetups.OrderBy(e => e.Identifier);

            // Lists of different lengths fail here, and each pair is compared with EncoderSetup's
            // default equality.
            if (!thisEncoderSetups.SequenceEqual(otherEncoderSetups))
            {
                return false;
            }

            if (InspectionType != other.InspectionType ||
                !Comparison.AreApproximatelyEqual(ClickerResetScanPosition, other.ClickerResetScanPosition) ||
                !Comparison.AreApproximatelyEqual(ClickerResetIndexPosition, other.ClickerResetIndexPosition) ||
                !Comparison.AreApproximatelyEqual(AcquisitionStartScanPosition, other.AcquisitionStartScanPosition) ||
                !Comparison.AreApproximatelyEqual(AcquisitionStartIndexPosition, other.AcquisitionStartIndexPosition))
            {
                return false;
            }

            var thisInspectionEncoderSetups = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var otherInspectionEncoderSetups = other.InspectionEncoderSetups.OrderBy(i => i.Axis);

            if (!thisInspectionEncoderSetups.SequenceEqual(otherInspectionEncoderSetups))
            {
                return false;
            }

            // The static object.Equals treats two null scan deck setups as equal and a single null
            // as unequal; otherwise it defers to ScanDeckSetup's own Equals.
            if (!Equals(ScanDeckSetup, other.ScanDeckSetup))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as EncodingSetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
