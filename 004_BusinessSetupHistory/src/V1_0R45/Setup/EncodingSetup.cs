/*
 * Gathers the encoders, the axis-to-encoder assignments, the scan deck, the inspection type and
 * the clicker-reset and acquisition-start positions. Equals treats both lists as unordered by
 * sorting each by its key before comparing, checks the scalars in between, and ends with the scan
 * deck. GetHashCode returns a constant, so it cannot disagree with this order-insensitive,
 * tolerant equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R45.Setup.Enums;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    [Serializable]
    public class EncodingSetup : IEquatable <EncodingSetup>
    {
        public List<EncoderSetup> EncoderSetups=new List<EncoderSetup>();
        public List<InspectionEncoderSetup> InspectionEncoderSetups=new List<InspectionEncoderSetup>();
        public ScanDeckSetup ScanDeckSetup=new ScanDeckSetup();
        [XmlAttribute]
        public InspectionType InspectionType;
        [XmlAttribute]
        public double ClickerResetScanPosition;
        [XmlAttribute]
        public double ClickerResetIndexPosition;
        [XmlAttribute]
        public double AcquisitionStartScanPosition;
        [XmlAttribute]
        public double AcquisitionStartIndexPosition;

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

            // OrderBy is deferred, so the sorting happens inside SequenceEqual; encoders listed as
            // [2,1] and [1,2] compare equal. The sort is stable, so encoders sharing an Identifier
            // keep their list order and must match in that order. A null entry makes the key
            // selector throw.
            IOrderedEnumerable<EncoderSetup> orderedEncoderSetups = EncoderSetups.OrderBy(e => e.Identifier);
            IOrderedEnumerable<EncoderSetup> orderedOtherEncoderSetups = other.EncoderSetups.OrderBy(e => e.Identifier);
            if (!orderedEncoderSetups.SequenceEqual(orderedOtherEncoderSetups))
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            // Called as an extension method on double; each position that fails returns false at
            // once, before the assignments and scan deck are examined.
            if (!this.ClickerResetScanPosition.AreApproximatelyEqual(other.ClickerResetScanPosition))
            {
                return false;
            }

            if (!this.ClickerResetIndexPosition.AreApproximatelyEqual(other.ClickerResetIndexPosition))
            {
                return false;
            }

            if (!this.AcquisitionStartScanPosition.AreApproximatelyEqual(other.AcquisitionStartScanPosition))
            {
                return false;
            }

            if (!this.AcquisitionStartIndexPosition.AreApproximatelyEqual(other.AcquisitionStartIndexPosition))
            {
                return false;
            }


            // Assignments are sorted by Axis only, so two entries on the same axis keep their list
            // order and must match in that order.
            IOrderedEnumerable<InspectionEncoderSetup> orderedInspectionEncoderSetups = InspectionEncoderSetups.OrderBy(i => i.Axis);
            IOrderedEnumerable<InspectionEncoderSetup> orderedOtherInspectionEncoderSetups = other.InspectionEncoderSetups.OrderBy(i => i.Axis);
            if (!orderedInspectionEncoderSetups.SequenceEqual(orderedOtherInspectionEncoderSetups))
            {
                return false;
            }

            // Static object.Equals makes two null scan decks equal and a single null unequal
            // before it delegates to ScanDeckSetup.Equals.
            return Equals(this.ScanDeckSetup, other.ScanDeckSetup);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as EncodingSetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
