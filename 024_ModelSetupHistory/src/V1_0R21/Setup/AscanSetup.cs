/*
 * Stores display options for the A-scan view, all of them enum, bool or int values, and gives them
 * value equality and copying. Equals(object) routes through the typed Equals by an "as" cast, and
 * GetHashCode mixes the same ten fields. Clone copies each of those fields, so a clone compares
 * equal to its source.
 */
using System;
using ModelSetupHistory.V1_0R21.Setup.Enums;

namespace ModelSetupHistory.V1_0R21.Setup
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
        public Int32 UltrasoundCellQuantity;
        public Int32 AmplitudeCellQuantity;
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

            // Every field takes part through exact comparison. No field is a reference type, so
            // once other is known to be non-null there is no further null case.
            return Appearance == other.Appearance && ShowReadings == other.ShowReadings &&
                   ShowEnvelope == other.ShowEnvelope && ShowSizingCurves == other.ShowSizingCurves &&
                   ShowTcgGainCurve == other.ShowTcgGainCurve && ShowReferenceAmplitude == other.ShowReferenceAmplitude &&
                   ShowGrid == other.ShowGrid && UltrasoundCellQuantity == other.UltrasoundCellQuantity &&
                   AmplitudeCellQuantity == other.AmplitudeCellQuantity && GridColor == other.GridColor;
        }

        public override bool Equals(object other)
        {
            // The "as" cast lets an instance of a derived class compare equal when the ten fields
            // match. Any object that is not an AscanSetup becomes null and so gives false.
            return Equals(other as AscanSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The seed 17 and multiplier 23 make field position matter. With ShowReadings true
                // and ShowEnvelope false, (391 + 1) * 23 + 0 = 9016; with the values reversed, 391
                // * 23 + 1 = 8994.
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

        public AscanSetup Clone()
        {
            // Because every field is a value type, this field-by-field copy shares nothing with
            // the source.
            AscanSetup cloneSetup = new AscanSetup();

            cloneSetup.Appearance = Appearance;
            cloneSetup.ShowReadings = ShowReadings;
            cloneSetup.ShowEnvelope = ShowEnvelope;
            cloneSetup.ShowSizingCurves = ShowSizingCurves;
            cloneSetup.ShowTcgGainCurve = ShowTcgGainCurve;
            cloneSetup.ShowReferenceAmplitude = ShowReferenceAmplitude;
            cloneSetup.ShowGrid = ShowGrid;
            cloneSetup.UltrasoundCellQuantity = UltrasoundCellQuantity;
            cloneSetup.AmplitudeCellQuantity = AmplitudeCellQuantity;
            cloneSetup.GridColor = GridColor;
            return cloneSetup;
        }
    }
}
