/*
 * Holds the A-scan display options as public fields and gives them value equality, a matching hash
 * and a field-by-field copy. Equals and GetHashCode read the same eight fields, so two setups that
 * compare equal always hash alike. Clone copies each of the eight fields into a new instance, and
 * the copy's fields can then be changed without affecting the original.
 */
using System;
using ModelSetupHistory.V1_0R35.Setup.Enums;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class AscanSetup : IEquatable<AscanSetup>
    {
        public AscanAppearanceType Appearance;

        public Boolean ShowReadings;

        public Boolean ShowEnvelope;

        public Boolean ShowReferenceAmplitude;
        public Boolean ShowGrid;

        public int UltrasoundCellQuantity;
        public int AmplitudeCellQuantity;
        public AscanGridColorType GridColor;

        #region IEquatable<AscanSetup> Members
        public bool Equals(AscanSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Appearance == other.Appearance
                   && ShowReadings == other.ShowReadings
                   && ShowEnvelope == other.ShowEnvelope
                   && ShowReferenceAmplitude == other.ShowReferenceAmplitude
                   && ShowGrid == other.ShowGrid
                   && UltrasoundCellQuantity == other.UltrasoundCellQuantity
                   && AmplitudeCellQuantity == other.AmplitudeCellQuantity
                   && GridColor == other.GridColor;
        }
        #endregion
        public override bool Equals(object other)
        {
            return Equals(other as AscanSetup);
        }

        public override int GetHashCode()
        {
            // unchecked lets the running products wrap on overflow instead of throwing under a
            // checked build.
            unchecked
            {
                // Each field is folded in as hash * 23 + field hash; for example, a running value
                // of 17 followed by a true bool (hash 1) becomes 17 * 23 + 1 = 392.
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

        /// <summary>
        /// Adding a field means updating Equals, GetHashCode and Clone together, or copies and
        /// comparisons will drift apart.
        /// </summary>
        public AscanSetup Clone()
        {
            return new AscanSetup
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
    }
}
