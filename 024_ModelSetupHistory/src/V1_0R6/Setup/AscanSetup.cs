/*
 * Holds A-scan display options: the appearance, show flags for readings, envelope, curves,
 * reference amplitude and grid, and the grid cell counts and color. It gives them value equality,
 * a hash over the same fields and a Clone that assigns each field into a new instance.
 */
using System;
using ModelSetupHistory.V1_0R6.Setup.Enums;

namespace ModelSetupHistory.V1_0R6.Setup
{
    public class AscanSetup : IEquatable<AscanSetup>
    {
        #region Members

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

        #endregion Members

        #region Operators

        public bool Equals(AscanSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Every field is compared exactly, so two setups differ if any single flag, count or
            // type differs.
            return Appearance == other.Appearance && ShowReadings == other.ShowReadings
                && ShowEnvelope == other.ShowEnvelope && ShowSizingCurves == other.ShowSizingCurves
                && ShowTcgGainCurve == other.ShowTcgGainCurve && ShowReferenceAmplitude == other.ShowReferenceAmplitude
                && ShowGrid == other.ShowGrid && UltrasoundCellQuantity == other.UltrasoundCellQuantity
                && AmplitudeCellQuantity == other.AmplitudeCellQuantity && GridColor == other.GridColor;
        }

        public override bool Equals(object other)
        {
            // The as cast turns a non-AscanSetup argument into null, which the typed Equals
            // rejects. Unlike the GetType check in some sibling classes, a derived instance is
            // still compared field by field.
            return Equals(other as AscanSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each field is folded in as hash * 23 + field hash, starting from 17. Unchecked
                // lets the running value wrap past int.MaxValue instead of throwing. A flag adds 1
                // when true and 0 when false.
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

        #endregion Operators

        #region Methods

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

        #endregion Methods
    }
}
