/*
 * Holds A-scan display options: an appearance, six show flags, two grid cell counts and a grid
 * color. Equals, GetHashCode and Clone all cover the same ten fields, so equal setups hash alike
 * and a clone compares equal to its source.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R14.Setup.Enums;

namespace ModelSetupHistory.V1_0R14.Setup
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

        #region IEquatable<AscanSetup> Implementations

        /// <summary>
        /// Every field is compared exactly, and no tolerance is needed because none of the fields
        /// is floating point.
        /// </summary>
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
        /// The as-cast turns null or a non-AscanSetup argument into null, which the typed Equals
        /// rejects. Unlike the GetType check in AlarmSetup, it lets an instance of a derived class
        /// compare equal.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as AscanSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash starts at 17, and for each field it multiplies by 23 and adds that
                // field's hash. With all flags false and every other field hashing to 0, the
                // result is 17 * 23^10, wrapped into int by unchecked.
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

        #region ClonableProperty Implementation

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

        #endregion
    }
}
