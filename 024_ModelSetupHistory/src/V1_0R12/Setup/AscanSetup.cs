/*
 * Holds the A-scan display options: an appearance kind, show flags for readings, envelope, sizing
 * curves, Tcg gain curve, reference amplitude and grid, two cell counts and a grid color. Equals
 * compares all ten fields, GetHashCode folds the same ten with the multiply-by-397-and-XOR
 * pattern, and Clone copies each one. A new field must therefore be added to all three. Every
 * field is a value type, so a clone shares no state with its source.
 */
using System;
using ModelSetupHistory.V1_0R12.Setup.Enums;

namespace ModelSetupHistory.V1_0R12.Setup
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

            if (this == other)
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

        public override bool Equals(Object other)
        {
            // The as cast gives null for null input or for another type, and the typed Equals
            // returns false for null. Unlike the GetType check used by some other setups, this
            // accepts a subclass instance.
            return Equals(other as AscanSetup);
        }

        public override int GetHashCode()
        {
            // The unchecked context lets the repeated multiplications wrap around instead of
            // throwing when the project builds with overflow checking.
            return unchecked((((((((((Appearance.GetHashCode() * 397) ^ ShowReadings.GetHashCode()) * 397 ^ ShowEnvelope.GetHashCode()) * 397 ^ ShowSizingCurves.GetHashCode()) * 397 ^ ShowTcgGainCurve.GetHashCode()) * 397 ^ ShowReferenceAmplitude.GetHashCode()) * 397 ^ ShowGrid.GetHashCode()) * 397 ^ UltrasoundCellQuantity.GetHashCode()) * 397 ^ AmplitudeCellQuantity.GetHashCode()) * 397 ^ GridColor.GetHashCode());
        }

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
                GridColor = GridColor,
            };
        }
    }
}
