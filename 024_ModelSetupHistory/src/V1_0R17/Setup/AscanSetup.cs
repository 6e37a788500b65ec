namespace ModelSetupHistory.V1_0R17.Setup {
    using System;
    using Enums;

    /// <summary>
    /// Display options of the A-scan view. Every field is a bool, int or enum, so Clone copies them
    /// all by value and the copy shares nothing with the original.
    /// </summary>
    public class AscanSetup: IEquatable<AscanSetup> {
        ///<summary>Appearance of the ultrasound waveform</summary>
        public AscanAppearanceType Appearance;

        ///<summary>True if the MAX values of ultrasound waveform are displayed</summary>
        public bool ShowReadings;

        ///<summary>True if the envelope of the ultrasound waveform is displayed</summary>
        public bool ShowEnvelope;

        ///<summary>True if the indication sizing curves are displayed</summary>
        public bool ShowSizingCurves;

        ///<summary>True if the TCG gain curve are displayed</summary>
        public bool ShowTcgGainCurve;

        ///<summary>True if reference amplitude are displayed</summary>
        public bool ShowReferenceAmplitude;

        ///<summary>True if the A-scan grid is displayed</summary>
        public bool ShowGrid;

        ///<summary>Number of cells to display vertical split line on the A-scan grid</summary>
        public int UltrasoundCellQuantity;

        ///<summary>Number of cells to display horizontal split line on the A-scan grid</summary>
        public int AmplitudeCellQuantity;

        ///<summary>Color used to draw the A-scan grid</summary>
        public AscanGridColorType GridColor;

        ///<summary>Compare current A-scan setup to other A-scan setup</summary>
        public bool Equals(AscanSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }
            // All ten fields are compared exactly, and enums by value. Grid cell counts must match
            // even when ShowGrid is false.
            return Appearance == other.Appearance && ShowReadings == other.ShowReadings &&
                   ShowEnvelope == other.ShowEnvelope && ShowSizingCurves == other.ShowSizingCurves &&
                   ShowTcgGainCurve == other.ShowTcgGainCurve &&
                   ShowReferenceAmplitude == other.ShowReferenceAmplitude && ShowGrid == other.ShowGrid &&
                   UltrasoundCellQuantity == other.UltrasoundCellQuantity &&
                   AmplitudeCellQuantity == other.AmplitudeCellQuantity && GridColor == other.GridColor;
        }

        /// <summary>
        /// The as-cast yields null for objects of another type, so these compare as unequal instead
        /// of throwing.
        /// </summary>
        public override bool Equals(object other) => Equals(other as AscanSetup);

        public override int GetHashCode()
        {
            unchecked
            {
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

        ///<summary>Clone A-scan setup</summary>
        public AscanSetup Clone()
                            => new AscanSetup {Appearance = Appearance, ShowReadings = ShowReadings,
                                               ShowEnvelope = ShowEnvelope, ShowSizingCurves = ShowSizingCurves,
                                               ShowTcgGainCurve = ShowTcgGainCurve,
                                               ShowReferenceAmplitude = ShowReferenceAmplitude, ShowGrid = ShowGrid,
                                               UltrasoundCellQuantity = UltrasoundCellQuantity,
                                               AmplitudeCellQuantity = AmplitudeCellQuantity, GridColor = GridColor};
    }
}
