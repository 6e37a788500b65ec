/*
 * Holds a cursor moving mode, ten cursor positions and two display flags as public fields.
 * Positions are compared with a tolerance, while the mode and flags must match exactly. The hash
 * is built only from the exactly compared members, so instances that Equals accepts still hash
 * alike. Clone copies every member, and all of them are value types, so the copy shares nothing
 * with the source.
 */
using System;
using ModelSetupHistory.V1_0R7.Setup.Enums;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// Cursor positions and display flags. The ten positions are doubles, compared within
    /// ModelSetup.DoublePrecision (1e-14) instead of exactly.
    /// </summary>
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        #region Members

        /// <summary>
        /// Individual by default, since the enum's first member is zero.
        /// </summary>
        public CursorMovingMode MovingMode;
        /// <summary>
        /// Ten positions follow: reference and measure pairs for amplitude, ultrasound, index and
        /// scan, plus scan and index data cursors; all default to 0.0.
        /// </summary>
        public double AmplitudeMeasureCursorPosition;
        public double AmplitudeReferenceCursorPosition;
        public double UltrasoundReferenceCursorPosition;
        public double UltrasoundMeasureCursorPosition;
        public double IndexReferenceCursorPosition;
        public double IndexMeasureCursorPosition;
        public double ScanReferenceCursorPosition;
        public double ScanMeasureCursorPosition;
        public double ScanDataCursorPosition;
        public double IndexDataCursorPosition;
        /// <summary>
        /// Both flags default to false and take part in both Equals and GetHashCode.
        /// </summary>
        public bool ShowCursor;
        public bool ShowCursorValues;

        #endregion Members

        #region Operators

        /// <summary>
        /// Each position must agree with its counterpart through Comparison.AreApproximatelyEqual
        /// using the shared 1e-14 precision. MovingMode, ShowCursor and ShowCursorValues must match
        /// exactly.
        /// </summary>
        public bool Equals(CursorsSetup other)
        {
            if (other == null) { return false; }
            // Comparing an instance with itself returns here and skips all ten tolerance calls.
            if (ReferenceEquals(this, other)) { return true; }
            // MovingMode is compared first, so a mode mismatch skips every tolerance call; the
            // chain stops at the first member that differs.
            return MovingMode == other.MovingMode
                && Comparison.AreApproximatelyEqual(AmplitudeMeasureCursorPosition, other.AmplitudeMeasureCursorPosition, ModelSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(AmplitudeReferenceCursorPosition, other.AmplitudeReferenceCursorPosition, ModelSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(UltrasoundReferenceCursorPosition, other.UltrasoundReferenceCursorPosition, ModelSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(UltrasoundMeasureCursorPosition, other.UltrasoundMeasureCursorPosition, ModelSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(IndexReferenceCursorPosition, other.IndexReferenceCursorPosition, ModelSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(IndexMeasureCursorPosition, other.IndexMeasureCursorPosition, ModelSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(ScanReferenceCursorPosition, other.ScanReferenceCursorPosition, ModelSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(ScanMeasureCursorPosition, other.ScanMeasureCursorPosition, ModelSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(ScanDataCursorPosition, other.ScanDataCursorPosition, ModelSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(IndexDataCursorPosition, other.IndexDataCursorPosition, ModelSetup.DoublePrecision)
                && ShowCursor == other.ShowCursor && ShowCursorValues == other.ShowCursorValues;
        }

        /// <summary>
        /// The as-cast turns null or a different type into null, which the typed overload answers
        /// with false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as CursorsSetup);
        }

        public override int GetHashCode()
        {
            // Unchecked lets the multiply-add sequence wrap on overflow rather than throw when
            // overflow checking is enabled.
            unchecked
            {
                // Positions stay out because two values within tolerance can differ in bits and
                // would hash apart. Example: Paired (1), ShowCursor true (1), ShowCursorValues
                // false (0) gives 17*23+1 = 392, 392*23+1 = 9017, 9017*23+0 = 207391.
                int hash = 17;
                hash = hash * 23 + MovingMode.GetHashCode();
                hash = hash * 23 + ShowCursor.GetHashCode();
                hash = hash * 23 + ShowCursorValues.GetHashCode();
                return hash;
            }
        }

        #endregion Operators

        #region Methods

        /// <summary>
        /// Only value members are copied. Moving a cursor in the copy leaves the original
        /// unchanged.
        /// </summary>
        public CursorsSetup Clone()
        {
            // A new member must be listed here and in Equals, and also in GetHashCode if it is
            // compared exactly.
            return new CursorsSetup
            {
                MovingMode = MovingMode,
                AmplitudeMeasureCursorPosition = AmplitudeMeasureCursorPosition,
                AmplitudeReferenceCursorPosition = AmplitudeReferenceCursorPosition,
                UltrasoundReferenceCursorPosition = UltrasoundReferenceCursorPosition,
                UltrasoundMeasureCursorPosition = UltrasoundMeasureCursorPosition,
                IndexReferenceCursorPosition = IndexReferenceCursorPosition,
                IndexMeasureCursorPosition = IndexMeasureCursorPosition,
                ScanReferenceCursorPosition = ScanReferenceCursorPosition,
                ScanMeasureCursorPosition = ScanMeasureCursorPosition,
                ScanDataCursorPosition = ScanDataCursorPosition,
                IndexDataCursorPosition = IndexDataCursorPosition,
                ShowCursor = ShowCursor,
                ShowCursorValues = ShowCursorValues
            };
        }

        #endregion Methods
    }
}
