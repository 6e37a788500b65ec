/*
 * Holds the A-scan display choices (appearance, overlays, grid cell counts and grid colour) and
 * gives them value semantics: Equals compares every field exactly, GetHashCode mixes the same
 * eight fields, and Clone copies them into a new instance. Every field is an enum, bool or int, so
 * the copy shares no mutable state with the source.
 */
using ModelSetupHistory.V1_0R30.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R30.Setup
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

        /// <summary>
        /// Compares the eight fields exactly. The class declares no == operator, so the check below
        /// is a reference test that returns early when an instance is compared with itself.
        /// </summary>
        public bool Equals(AscanSetup other)
        {
            if (other == null)
                return false;

            if (this == other)
                return true;

            return this.Appearance == other.Appearance &&
                   this.ShowReadings == other.ShowReadings &&
                   this.ShowEnvelope == other.ShowEnvelope &&
                   this.ShowReferenceAmplitude == other.ShowReferenceAmplitude &&
                   this.ShowGrid == other.ShowGrid &&
                   this.UltrasoundCellQuantity == other.UltrasoundCellQuantity &&
                   this.AmplitudeCellQuantity == other.AmplitudeCellQuantity &&
                   this.GridColor == other.GridColor;
        }

        /// <summary>
        /// A non-AscanSetup argument becomes null through the as cast and so compares unequal.
        /// </summary>
        public override bool Equals(object other) => Equals(other as AscanSetup);

        /// <summary>
        /// Hashes the same fields Equals compares, so equal setups get equal hashes. For example,
        /// the first step gives 17 * 23 + Appearance hash, which is 391 plus that hash; unchecked
        /// lets later products wrap instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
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

        public AscanSetup Clone() => new AscanSetup
        {
            Appearance = this.Appearance,
            ShowReadings = this.ShowReadings,
            ShowEnvelope = this.ShowEnvelope,
            ShowReferenceAmplitude = this.ShowReferenceAmplitude,
            ShowGrid = this.ShowGrid,
            UltrasoundCellQuantity = this.UltrasoundCellQuantity,
            AmplitudeCellQuantity = this.AmplitudeCellQuantity,
            GridColor = this.GridColor
        };
    }
}
