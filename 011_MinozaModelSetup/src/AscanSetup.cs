/*
 * Holds A-scan display options: appearance, which overlays are shown, grid cell counts and grid
 * color. Equals and GetHashCode use the same eight fields, so two equal instances always hash
 * alike. Clone copies each field, and every field is a value, so the copy is fully independent.
 */
using Minoza.Model.Setup.Enums;
using System;

namespace Minoza.Model.Setup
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

            if (ReferenceEquals(this, other))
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
            // unchecked lets the multiply-and-add wrap on overflow instead of throwing. Starting
            // at 17, each step multiplies by 23 and adds the next field's hash. Bools hash to 1 or
            // 0, so if Appearance hashes to 1 the first step gives 17 * 23 + 1 = 392.
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + Appearance.GetHashCode();
                hash = hash * 23 + ShowReadings.GetHashCode();
                hash = hash * 23 + ShowEnvelope.GetHashCode();
                hash = hash * 23 + ShowReferenceAmplitude.GetHashCode();
                hash = hash * 23 + ShowGrid.GetHashCode();
                // The int counts are added directly, since an int's hash is its own value.
                hash = hash * 23 + UltrasoundCellQuantity;
                hash = hash * 23 + AmplitudeCellQuantity;
                hash = hash * 23 + GridColor.GetHashCode();
                return hash;
            }
        }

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
