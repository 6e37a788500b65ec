/*
 * Holds A-scan display settings: appearance, show flags for readings, envelope, reference
 * amplitude and grid, two cell counts and the grid color. Equals compares all eight fields,
 * GetHashCode combines the same eight, and Clone copies each into a new instance.
 */
namespace ModelSetupHistory.V1_0R26.Setup
{
    using System;
    using Enums;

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

            return this.Appearance == other.Appearance && this.ShowReadings == other.ShowReadings &&
                   this.ShowEnvelope == other.ShowEnvelope &&
                   this.ShowReferenceAmplitude == other.ShowReferenceAmplitude && this.ShowGrid == other.ShowGrid &&
                   this.UltrasoundCellQuantity == other.UltrasoundCellQuantity &&
                   this.AmplitudeCellQuantity == other.AmplitudeCellQuantity && this.GridColor == other.GridColor;
        }

        /// <summary>
        /// The as-cast turns null, or any object that is neither an AscanSetup nor a subclass, into
        /// null, and the typed overload returns false for null. Unlike the exact type check in
        /// AlarmSetup, this lets a subclass instance compare equal.
        /// </summary>
        public override bool Equals(object other)
        {
            return this.Equals(other as AscanSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash starts at 17 and multiplies by 23 before adding each field, so field
                // order matters. The unchecked block lets the products wrap on overflow instead of
                // throwing.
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
        /// Every field is an enum, bool or int, so the field-by-field copy shares no state with the
        /// source.
        /// </summary>
        public AscanSetup Clone()
        {
            return new AscanSetup
            {
                Appearance = this.Appearance,
                ShowReadings = this.ShowReadings,
                ShowEnvelope = this.ShowEnvelope,
                ShowReferenceAmplitude = this.ShowReferenceAmplitude,
                ShowGrid = this.ShowGrid,
                UltrasoundCellQuantity = this.UltrasoundCellQuantity,
                AmplitudeCellQuantity = this.AmplitudeCellQuantity,
                GridColor = this.GridColor,
            };
        }
    }
}
