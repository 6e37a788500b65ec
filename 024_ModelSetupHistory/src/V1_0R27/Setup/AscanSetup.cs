/*
 * Stores the A-scan view options (appearance, which readings and overlays to draw, whether the
 * grid is drawn, its two cell counts and its color) and gives them value equality, a hash and a
 * field-by-field copy. Every field is a plain value, so the copy from Clone shares nothing with
 * the source.
 */
using System;
using ModelSetupHistory.V1_0R27.Setup.Enums;

namespace ModelSetupHistory.V1_0R27.Setup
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
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Appearance == other.Appearance && ShowReadings == other.ShowReadings &&
                   ShowEnvelope == other.ShowEnvelope && ShowReferenceAmplitude == other.ShowReferenceAmplitude &&
                   ShowGrid == other.ShowGrid && UltrasoundCellQuantity == other.UltrasoundCellQuantity &&
                   AmplitudeCellQuantity == other.AmplitudeCellQuantity && GridColor == other.GridColor;
        }

        /// <summary>
        /// The as-cast turns a null or non-AscanSetup argument into null, which yields false, while
        /// an instance of a derived class is still compared field by field.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as AscanSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starts at 17 and for each field multiplies by 23 and adds that field's hash;
                // with every field zero or false the result is 17 times 23 eight times over,
                // wrapping silently under unchecked.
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
                GridColor = GridColor,
            };
        }
    }
}
