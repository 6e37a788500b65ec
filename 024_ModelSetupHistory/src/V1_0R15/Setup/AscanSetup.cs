using System;
using ModelSetupHistory.V1_0R15.Setup.Enums;

namespace ModelSetupHistory.V1_0R15.Setup
{
    /// <summary>
    /// Display options for the A-scan pane: appearance, overlays and grid. Every field is a value
    /// type, so Clone gives a fully independent copy.
    /// </summary>
    public class AscanSetup : IEquatable<AscanSetup>
    {
        // A scan appearance type
        public AscanAppearanceType Appearance;

        // Should readings be displayed?
        public bool ShowReadings;

        // Should envelope be displayed?
        public bool ShowEnvelope;

        // Should sizing curves be displayed?
        public bool ShowSizingCurves;

        // Should time corrected gain curve be displayed?
        public bool ShowTcgGainCurve;

        // Should reference amplitude blue hline be displayed?
        public bool ShowReferenceAmplitude;

        // Should the ASCAN grid be displayed?
        public bool ShowGrid;

        // Number of cells (positions on the axis) for ultrasound axis of the ASCAN grid
        public int UltrasoundCellQuantity;

        // Number of cells (positions on the axis) for amplitude axis of the ASCAN grid
        public int AmplitudeCellQuantity;

        //Color displayed when there's a grid on Ascan
        public AscanGridColorType GridColor;

        #region IEquatable<AscanSetup>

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

            // Every field takes part. A field added to the class must also be added here and in
            // Clone to keep comparison and copying in step.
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

        public override bool Equals(object other)
        {
            // The as cast turns null or an unrelated type into null, so the result is false.
            return Equals(other as AscanSetup);
        }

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

        #endregion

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
