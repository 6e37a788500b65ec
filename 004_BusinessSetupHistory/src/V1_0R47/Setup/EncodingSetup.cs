using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R47.Setup.Enums;

namespace BusinessSetupHistory.V1_0R47.Setup
{    
    /// <summary>
    /// Encoding class
    /// </summary>
    public class EncodingSetup : System.IEquatable<EncodingSetup>
    {
        /// <summary>
        /// <para></para>
        /// Encoders setup list. <para></para>
        /// </summary>
        public List<EncoderSetup> EncoderSetups = new List<EncoderSetup>();
        
        /// <summary>
        /// <para></para>
        /// Encoders setup list. <para></para>
        /// </summary>
        public List<InspectionEncoderSetup> InspectionEncoderSetups = new List<InspectionEncoderSetup>();
        
        /// <summary>
        /// <para></para>
        /// Inspection type (pulse echo, tandem or through transmission mode). <para></para>
        /// </summary>
        public InspectionType InspectionType;
        
        /// <summary>
        /// <para></para>
        /// Scan axis cliker reset position. <para></para>
        /// </summary>
        public double ClickerResetScanPosition;
        
        /// <summary>
        /// <para></para>
        /// Index axis cliker reset position. <para></para>
        /// </summary>
        public double ClickerResetIndexPosition;
        
        /// <summary>
        /// <para></para>
        /// Scan axis acquisition start position. <para></para>
        /// </summary>
        public double AcquisitionStartScanPosition;
        
        /// <summary>
        /// <para></para>
        /// Index axis acquisition start position. <para></para>
        /// </summary>
        public double AcquisitionStartIndexPosition;
        
        /// <summary>
        /// <para></para>
        /// Scan deck configuration. Defined if Part setup is a plate. <para></para>
        /// </summary>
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

            // Sorting by Identifier makes the comparison independent of list order, so identifiers
            // [1, 0] equal [0, 1]. OrderBy is stable, so entries with the same identifier keep
            // their list order. Lists of different length are unequal, and two empty lists are
            // equal.
            var orderedEncoders = from enc in EncoderSetups
                                    orderby enc.Identifier
                                    select enc;
            var otherOrderedEncoders = from enc in other.EncoderSetups
                                    orderby enc.Identifier
                                    select enc;

            if (!orderedEncoders.SequenceEqual(otherOrderedEncoders))
            {
                return false;
            }

            if (InspectionType != other.InspectionType)
            {
                return false;
            }

            // The four positions use Comparison's default tolerance, not the explicit 1e-14 used
            // in other setups.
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

            // Inspection encoders are sorted by Axis the same way. Entries sharing an axis keep
            // their list order and must then match in that order.
            var orderedInspectionEncoders = from inspectionEncoder in InspectionEncoderSetups
                                             orderby inspectionEncoder.Axis
                                             select inspectionEncoder;
            var orderedInspectionEncodersOther = from inspectionEncoder in other.InspectionEncoderSetups
                                               orderby inspectionEncoder.Axis
                                               select inspectionEncoder;

            if (!orderedInspectionEncoders.SequenceEqual(orderedInspectionEncodersOther))
            {
                return false;
            }

            // The static Equals makes two null deck setups match, while one null does not.
            return Equals(ScanDeckSetup, other.ScanDeckSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as EncodingSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps equal setups hashing alike, despite the tolerance comparisons
            // and the order-independent lists.
            return 0;
        }
    }
}
