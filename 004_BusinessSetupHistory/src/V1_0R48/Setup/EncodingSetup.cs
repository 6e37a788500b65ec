/*
 * Gathers the encoders, the axis-to-encoder assignments, the inspection type, the clicker reset
 * and acquisition start positions and the scan deck settings, and compares two encodings by value.
 * Equals checks the members in turn and returns false at the first difference. It sorts both
 * encoder lists by Identifier and both assignment lists by Axis before comparing, so list order
 * does not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class EncodingSetup : IEquatable<EncodingSetup>
    {
        #region Constructors and Destructor

        /// <summary>
        /// The two lists and ScanDeckSetup start non-null. Equals sorts both lists without any null
        /// check.
        /// </summary>
        public EncodingSetup()
        {
            EncoderSetups = new List<EncoderSetup>();
            InspectionEncoderSetups = new List<InspectionEncoderSetup>();
            ScanDeckSetup = new ScanDeckSetup();
        }

        #endregion

        #region Members

        public List<EncoderSetup> EncoderSetups;
        public List<InspectionEncoderSetup> InspectionEncoderSetups;
        public InspectionType InspectionType;

        public double ClickerResetScanPosition;
        public double ClickerResetIndexPosition;
        public double AcquisitionStartScanPosition;
        public double AcquisitionStartIndexPosition;

        public ScanDeckSetup ScanDeckSetup;
        #endregion
        #region Public methods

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

            // For example, encoder lists with identifiers [2, 1] and [1, 2] both sort to [1, 2]
            // and match. OrderBy is stable, so encoders that share an Identifier keep their list
            // order and must then appear in the same order on both sides.
            var thisOrderedCollection = EncoderSetups.OrderBy(e => e.Identifier);
            var otherOrderedCollection = other.EncoderSetups.OrderBy(e => e.Identifier);
            if (!thisOrderedCollection.SequenceEqual(otherOrderedCollection))
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            // These positions use the two-argument overload of Comparison.AreApproximatelyEqual
            // rather than the explicit 1e-14 seen in other setups.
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

            var orderedInspectionEncoders = InspectionEncoderSetups.OrderBy(i => i.Axis);
            var otherOrderedInspectionEncoders = other.InspectionEncoderSetups.OrderBy(i => i.Axis);
            if (!orderedInspectionEncoders.SequenceEqual(otherOrderedInspectionEncoders))
            {
                return false;
            }

            // object.Equals treats two null ScanDeckSetup values as equal.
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

        /// <summary>
        /// The hash is constant, so it stays consistent with the approximate, order-insensitive
        /// Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        #endregion
    }
}
