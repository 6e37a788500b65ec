/*
 * Holds the display options for an A-scan view and gives them value equality, hashing and a copy
 * method. Equals compares all eight fields, GetHashCode mixes the same eight fields, and Clone
 * copies them, so a clone is equal to its source and has the same hash.
 */
using System;
using ModelSetupHistory.V1_0R36.Setup.Enums;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class AscanSetup : IEquatable<AscanSetup>
    {
        public AscanAppearanceType Appearance;
        public bool ShowReadings;
        public bool ShowEnvelope;
        public bool ShowReferenceAmplitude;
        public bool ShowGrid;
        public int UltrasoundCellQuantity;
        public int AmplitudeCellQuantity;
        public AscanGridColorType GridColor;

        public bool Equals(AscanSetup other)
        {
            if (other == null)
            {
                return false;
            }
            // Returns early when both references point to the same object; no == operator is
            // defined in this class, so this compares references.
            if (this == other)
            {
                return true;
            }

            return Appearance == other.Appearance &&
                   ShowReadings == other.ShowReadings &&
                   ShowEnvelope == other.ShowEnvelope &&
                   ShowReferenceAmplitude == other.ShowReferenceAmplitude &&
                   ShowGrid == other.ShowGrid &&
                   UltrasoundCellQuantity == other.UltrasoundCellQuantity &&
                   AmplitudeCellQuantity == other.AmplitudeCellQuantity &&
                   GridColor == other.GridColor;
        }

        public override bool Equals(object other)
        {
            return Equals(other as AscanSetup);
        }

        public override int GetHashCode()
        {
            // Unchecked lets the repeated multiplication wrap around on overflow instead of
            // throwing when the build checks arithmetic.
            unchecked
            {
                // Each step multiplies the running value by 23 and adds the next field's hash: if
                // Appearance hashes to 2, the first step gives 17 * 23 + 2 = 393.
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
        /// Assigns each of the eight fields one to one, the same fields that Equals compares, so a
        /// fresh clone is equal to its source.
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
    }
}
