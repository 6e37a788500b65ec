/*
 * Holds Ascan display options as public fields, with field-by-field equality, a hash and a copy.
 * Equals compares all eight fields with ==, GetHashCode folds the same eight fields, and Clone
 * copies each field as it is.
 */
using ModelSetupHistory.V1_0R29.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R29.Setup
{
    public class AscanSetup : IEquatable<AscanSetup>
    {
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

            return (Appearance == other.Appearance &&
                    ShowReadings == other.ShowReadings &&
                    ShowEnvelope == other.ShowEnvelope &&
                    ShowReferenceAmplitude == other.ShowReferenceAmplitude &&
                    ShowGrid == other.ShowGrid &&
                    UltrasoundCellQuantity == other.UltrasoundCellQuantity &&
                    AmplitudeCellQuantity == other.AmplitudeCellQuantity &&
                    GridColor == other.GridColor);
        }

        /// <summary>
        /// The as cast sends null or any non-AscanSetup to the typed Equals as null, which returns
        /// false. Unlike a GetType check, it lets a derived instance compare by its fields.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as AscanSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash starts at 17 and multiplies by 23 before each add, so swapping two flag
                // values changes it. Inside unchecked, the sum wraps instead of throwing.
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
        /// Each field is copied by assignment, so the copy starts out equal to the original under
        /// Equals.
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

        public AscanAppearanceType Appearance;
        public bool ShowReadings;
        public bool ShowEnvelope;
        public bool ShowReferenceAmplitude;
        public bool ShowGrid;
        public int UltrasoundCellQuantity;
        public int AmplitudeCellQuantity;
        public AscanGridColorType GridColor;
    }
}
