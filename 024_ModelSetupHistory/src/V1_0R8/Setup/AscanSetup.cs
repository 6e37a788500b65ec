/*
 * Holds A-scan display settings: an appearance type, a set of show/hide flags, two cell counts and
 * a grid color. Equality goes field by field with exact comparison, the hash combines every field
 * with the 17/23 multiply-add pattern, and Clone makes a plain field-by-field copy.
 */
using System;
using ModelSetupHistory.V1_0R8.Setup.Enums;

namespace ModelSetupHistory.V1_0R8.Setup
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

        public override bool Equals(object other)
        {
            // The as cast turns null or any unrelated type into null, which the typed overload
            // rejects. A derived type still passes the cast, unlike the GetType check used in
            // AlarmConditionSetup.
            return Equals(other as AscanSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starting at 17 and multiplying by 23 before each add makes field position
                // matter, so swapping the values of two flags changes the hash. Unchecked lets the
                // products wrap instead of throwing.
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
        /// A new field has to be added to Equals, GetHashCode and this copy together, or clones and
        /// comparisons stop matching.
        /// </summary>
        public AscanSetup Clone()
        {
            var ascanSetup = new AscanSetup();
            ascanSetup.Appearance = Appearance;
            ascanSetup.ShowReadings = ShowReadings;
            ascanSetup.ShowEnvelope = ShowEnvelope;
            ascanSetup.ShowSizingCurves = ShowSizingCurves;
            ascanSetup.ShowTcgGainCurve = ShowTcgGainCurve;
            ascanSetup.ShowReferenceAmplitude = ShowReferenceAmplitude;
            ascanSetup.ShowGrid = ShowGrid;
            ascanSetup.UltrasoundCellQuantity = UltrasoundCellQuantity;
            ascanSetup.AmplitudeCellQuantity = AmplitudeCellQuantity;
            ascanSetup.GridColor = GridColor;

            return ascanSetup;
        }
    }
}
