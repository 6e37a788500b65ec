/*
 * Holds the A-scan display options as plain value fields and gives them value equality, a matching
 * hash and a field-by-field copy. Equals and GetHashCode read the same ten fields, so two setups
 * that compare equal always hash alike. Clone copies those same ten fields, so a clone compares
 * equal to its source.
 */
using System;
using ModelSetupHistory.V1_0R2.Setup.Enums;

namespace ModelSetupHistory.V1_0R2.Setup
{
    public class AscanSetup : IEquatable<AscanSetup>
    {
        public AscanAppearanceType Appearance;
        public bool ShowReadings;
        public bool ShowEnvelope;
        public bool ShowSizingCurves;
        public bool ShowTcgGainCurve;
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
                   ShowSizingCurves == other.ShowSizingCurves &&
                   ShowTcgGainCurve == other.ShowTcgGainCurve &&
                   ShowReferenceAmplitude == other.ShowReferenceAmplitude &&
                   ShowGrid == other.ShowGrid &&
                   UltrasoundCellQuantity == other.UltrasoundCellQuantity &&
                   AmplitudeCellQuantity == other.AmplitudeCellQuantity &&
                   GridColor == other.GridColor;
        }

        /// <summary>
        /// A null or non-AscanSetup argument becomes null through as, and the typed Equals then
        /// returns false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as AscanSetup);
        }

        public override int GetHashCode()
        {
            // Overflow in the multiply-and-add chain wraps instead of throwing, whatever the
            // project's checked setting.
            unchecked
            {
                // Each step multiplies the running value by 23 and adds one field's hash. For
                // example, with Appearance at underlying value 0 the first step gives 17 * 23 + 0
                // = 391, and a false ShowReadings then gives 391 * 23 + 0 = 8993.
                int hash = 17;
                hash = hash * 23 + Appearance.GetHashCode();
                hash = hash * 23 + ShowReadings.GetHashCode();
                hash = hash * 23 + ShowEnvelope.GetHashCode();
                hash = hash * 23 + ShowSizingCurves.GetHashCode();
                hash = hash * 23 + ShowTcgGainCurve.GetHashCode();
                hash = hash * 23 + ShowReferenceAmplitude.GetHashCode();
                hash = hash * 23 + ShowGrid.GetHashCode();
                hash = hash * 23 + UltrasoundCellQuantity.GetHashCode();
                hash = hash * 23 + AmplitudeCellQuantity.GetHashCode();
                hash = hash * 23 + GridColor.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Every field is a value type, so this copy shares no state with the original.
        /// </summary>
        public AscanSetup Clone()
        {
            return new AscanSetup
            {
                Appearance = Appearance,
                ShowReadings = ShowReadings,
                ShowEnvelope = ShowEnvelope,
                ShowSizingCurves = ShowSizingCurves,
                ShowTcgGainCurve = ShowTcgGainCurve,
                ShowReferenceAmplitude = ShowReferenceAmplitude,
                ShowGrid = ShowGrid,
                UltrasoundCellQuantity = UltrasoundCellQuantity,
                AmplitudeCellQuantity = AmplitudeCellQuantity,
                GridColor = GridColor
            };
        }
    }
}
