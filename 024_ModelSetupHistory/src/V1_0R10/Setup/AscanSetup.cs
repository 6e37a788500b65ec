using System;
using ModelSetupHistory.V1_0R10.Setup.Enums;

namespace ModelSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Container for A-scan setup.
    /// </summary>
    public class AscanSetup : IEquatable<AscanSetup>
    {

        /// <summary>
        /// Type of the A-scan display.
        /// </summary>
        public AscanAppearanceType Appearance;

        /// <summary>
        /// Flag indicating whether to show the measured value
        /// in the A-scan view option.
        /// </summary>
        public bool ShowReadings;

        /// <summary>
        /// Flag indicating whether to show the A-scan envelope
        /// (the maximum amplitudes).
        /// </summary>
        public bool ShowEnvelope;

        /// <summary>
        /// Flag indicating whether to show the A-scan sizing curve.
        /// </summary>
        public bool ShowSizingCurves;

        /// <summary>
        /// Flag indicating whether to show the TCG gain curve.
        /// </summary>
        public bool ShowTcgGainCurve;

        /// <summary>
        /// Flag indicating whether to show the A-scan reference amplitude
        /// in the A-scan view option.
        /// </summary>
        public bool ShowReferenceAmplitude;

        /// <summary>
        /// Flag indicating whether to show the A-scan grid or not.
        /// </summary>
        public bool ShowGrid;

        /// <summary>
        /// Number of cells (i.e. grid squares) displayed on the A-scan interface horizontally.
        /// </summary>
        /// <remarks>
        /// In other words, how much horizontal lines are displayed on the A-scan graph.
        /// </remarks>
        public int UltrasoundCellQuantity;

        /// <summary>
        /// Number of cells (i.e. grid squares) displayed on the A-scan interface vertically.
        /// </summary>
        /// <remarks>
        /// In other words, how much vertical lines are displayed on the A-scan graph.
        /// </remarks>
        public int AmplitudeCellQuantity;

        /// <summary>
        /// A-scan grid color.
        /// </summary>
        public AscanGridColorType GridColor;

        /// <summary>
        /// Tests whether the given setup matches this one.
        /// </summary>
        public bool Equals(AscanSetup other)
        {
            // A null argument never matches.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All ten fields are value types and are compared exactly, including both grid cell
            // counts.
            return (Appearance == other.Appearance) &&
                   (ShowReadings == other.ShowReadings) &&
                   (ShowEnvelope == other.ShowEnvelope) &&
                   (ShowSizingCurves == other.ShowSizingCurves) &&
                   (ShowTcgGainCurve == other.ShowTcgGainCurve) &&
                   (ShowReferenceAmplitude == other.ShowReferenceAmplitude) &&
                   (ShowGrid == other.ShowGrid) &&
                   (UltrasoundCellQuantity == other.UltrasoundCellQuantity) &&
                   (AmplitudeCellQuantity == other.AmplitudeCellQuantity) &&
                   (GridColor == other.GridColor);
        }

        /// <summary>
        /// Tests whether the given setup matches this one.
        /// </summary>        
        public override bool Equals(object other)
        {
            // The as-cast yields null for any object that is not an AscanSetup, and null never
            // matches. A derived type can still match.
            return Equals(other as AscanSetup);
        }

        /// <summary>
        /// Computes the hash code for this setup.
		/// </summary>
		/// <remarks>
        /// You can use this function for inserting setups in a collection such as a hash table.
		/// </remarks>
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

        /// <summary>
        /// Performs a deep copy of this setup.
        /// </summary>
        public AscanSetup Clone()
        {
            // Every field is a value type, so a member-wise copy is already a deep copy.
            return new AscanSetup
            {
                Appearance = Appearance,
                ShowReadings = ShowReadings,
                ShowEnvelope = ShowEnvelope,
                ShowSizingCurves = ShowSizingCurves,
                ShowTcgGainCurve = ShowTcgGainCurve,
                ShowReferenceAmplitude = ShowReferenceAmplitude,
                ShowGrid=ShowGrid,
                UltrasoundCellQuantity = UltrasoundCellQuantity,
                AmplitudeCellQuantity = AmplitudeCellQuantity,
                GridColor = GridColor,
            };
        }
    }
}
