/*
 * Holds A-scan display settings and compares them field by field, with a matching hash and a copy.
 * Equals, GetHashCode and Clone cover the same eight fields, so a clone equals its source and
 * equal instances hash alike. A field added later has to go into all three methods to keep that
 * true.
 */
using ModelSetupHistory.V1_0R33.Setup.Enums;

namespace ModelSetupHistory.V1_0R33.Setup
{
    public class AscanSetup : System.IEquatable<AscanSetup>
    {
        public AscanAppearanceType Appearance;
        public bool ShowReadings;
        public bool ShowEnvelope;
        public bool ShowReferenceAmplitude;

        /// <summary>
        /// This is the Show grid checkbox in opService software.
        /// </summary>
        public bool ShowGrid;
        
        /// <summary>
        /// The number of cells added to the US range.
        /// </summary>
        public int UltrasoundCellQuantity;

        /// <summary>
        /// The number of cells added to the amplitude range.
        /// </summary>
        public int AmplitudeCellQuantity;
        public AscanGridColorType GridColor;
        
        #region IEquatable Interface

        /// <summary>
        /// Null returns false and the same reference returns true before any field is read.
        /// </summary>
        public bool Equals(AscanSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }
            else
            {
                // Every field is compared with ==, and && stops at the first field that differs.
                return Appearance == other.Appearance &&
                       ShowReadings == other.ShowReadings &&
                       ShowEnvelope == other.ShowEnvelope &&
                       ShowReferenceAmplitude == other.ShowReferenceAmplitude &&
                       ShowGrid == other.ShowGrid &&
                       UltrasoundCellQuantity == other.UltrasoundCellQuantity &&
                       AmplitudeCellQuantity == other.AmplitudeCellQuantity &&
                       GridColor == other.GridColor;
            }
        }

        public override bool Equals(object other)
        {
            // A non-AscanSetup argument becomes null through as and so compares false.
            return Equals(other as AscanSetup);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap on overflow instead of throwing in a
            // checked build.
            unchecked
            {
                // Multiplying by 23 before each add makes field order matter: if the first field
                // hashes to 0 the value becomes 17 * 23 + 0 = 391, then 391 * 23 = 8993 plus the
                // next field's hash.
                int hash = 17;
                hash = hash * 23 + Appearance.GetHashCode();
                hash = hash * 23 + ShowReadings.GetHashCode();
                hash = hash * 23 + ShowEnvelope.GetHashCode();
                hash = hash * 23 + ShowReferenceAmplitude.GetHashCode();
                hash = hash * 23 + ShowGrid.GetHashCode();
                hash = hash * 23 + UltrasoundCellQuantity.GetHashCode();
                hash = hash * 23 + AmplitudeCellQuantity.GetHashCode();
                hash = hash * 23 + GridColor.GetHashCode();
                return hash;
            }
        }
        #endregion

        #region ObjectClone 
        /// <summary>
        /// Copies the same eight fields that Equals compares, so the clone equals its source.
        /// </summary>
        public AscanSetup Clone()
        {
            return new AscanSetup()
            {
                Appearance = Appearance,
                ShowReadings = ShowReadings,
                ShowEnvelope = ShowEnvelope,
                ShowReferenceAmplitude = ShowReferenceAmplitude,
                ShowGrid = ShowGrid,
                UltrasoundCellQuantity = UltrasoundCellQuantity,
                AmplitudeCellQuantity = AmplitudeCellQuantity,
                GridColor = GridColor
            };
        }
        #endregion
    }
}
