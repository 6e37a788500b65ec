using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R4.Setup.Enums;

namespace ModelSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// CursorsSetup representation.
    /// </summary>
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        #region Serialized Attributes

        /// <summary>
        /// Cursor Moving Mode (Reading or Help).
        /// </summary>
        public CursorMovingMode MovingMode;

        /// <summary>
        /// Measure cursor position in percentage.
        /// </summary>
        public double AmplitudeMeasureCursorPosition;

        /// <summary>
        /// Reference cursor position in percentage.
        /// </summary>
        public double AmplitudeReferenceCursorPosition;

        /// <summary>
        /// Reference cursor position in ultrasound value.
        /// </summary>
        public double UltrasoundReferenceCursorPosition;

        /// <summary>
        /// Measure cursor position in ultrasound value.
        /// </summary>
        public double UltrasoundMeasureCursorPosition;

        /// <summary>
        /// Reference index cursor position in percentage.
        /// </summary>
        public double IndexReferenceCursorPosition;

        /// <summary>
        /// Measure index cursor position in percentage.
        /// </summary>
        public double IndexMeasureCursorPosition;

        /// <summary>
        /// Reference scan cursor position in percentage.
        /// </summary>
        public double ScanReferenceCursorPosition;

        /// <summary>
        /// Measure scan cursor position in percentage.
        /// </summary>
        public double ScanMeasureCursorPosition;

        /// <summary>
        /// Data scan cursor position in percentage.
        /// </summary>
        public double ScanDataCursorPosition;

        /// <summary>
        /// Data index cursor position in percentage.
        /// </summary>
        public double IndexDataCursorPosition;

        /// <summary>
        /// True for cursor visible, false for cursor hidden.
        /// </summary>
        public bool ShowCursor;

        /// <summary>
        /// True for cursor readings visible, false for cursor readings hidden.
        /// </summary>
        public bool ShowCursorValues;

        #endregion

        #region IEquatable

        /// <summary>
        /// Determines weather the specified object is type CursorsSetup and if all serialized parameters are equal
        /// to the current instance.
        /// </summary>
        public bool Equals(CursorsSetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The enum and the two flags are compared exactly. The ten positions are compared
            // through Comparison.AreApproximatelyEqual with ModelSetup.DoublePrecision (1e-14), so
            // changing that constant changes equality for every position here. Because && stops at
            // the first mismatch, the cheap enum check runs first. A new position field must be
            // added both here and in Clone. Otherwise ModelSetup.Clone either misses it or throws
            // on its self-check.
            return MovingMode == other.MovingMode
                   && Comparison.AreApproximatelyEqual(
                       AmplitudeMeasureCursorPosition,
                       other.AmplitudeMeasureCursorPosition,
                       ModelSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(
                       AmplitudeReferenceCursorPosition,
                       other.AmplitudeReferenceCursorPosition,
                       ModelSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(
                       UltrasoundReferenceCursorPosition,
                       other.UltrasoundReferenceCursorPosition,
                       ModelSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(
                       UltrasoundMeasureCursorPosition,
                       other.UltrasoundMeasureCursorPosition,
                       ModelSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(
                       IndexReferenceCursorPosition,
                       other.IndexReferenceCursorPosition,
                       ModelSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(
                       IndexMeasureCursorPosition,
                       other.IndexMeasureCursorPosition,
                       ModelSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(
                       ScanReferenceCursorPosition,
                       other.ScanReferenceCursorPosition,
                       ModelSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(
                       ScanMeasureCursorPosition,
                       other.ScanMeasureCursorPosition,
                       ModelSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(
                       ScanDataCursorPosition,
                       other.ScanDataCursorPosition,
                       ModelSetup.DoublePrecision)
                   && Comparison.AreApproximatelyEqual(
                       IndexDataCursorPosition,
                       other.IndexDataCursorPosition,
                       ModelSetup.DoublePrecision)
                   && ShowCursor == other.ShowCursor
                   && ShowCursorValues == other.ShowCursorValues;
        }

        /// <summary>
        /// Determines weather the specified object is type CursorsSetup.
        /// </summary>
        public override bool Equals(object other)
        {
            // The as cast gives null for a null argument or another type, and the typed overload
            // rejects null. A derived instance still passes this cast.
            return Equals(other as CursorsSetup);
        }

        /// <summary>
        /// Returns hascode for the instance.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + MovingMode.GetHashCode();
                hash = hash * 23 + ShowCursor.GetHashCode();
                hash = hash * 23 + ShowCursorValues.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Method to get a deep copy of the object.
        /// </summary>
        public CursorsSetup Clone()
        {
            // All fields are value types, so this copy is independent. Keep this list in step with
            // the fields compared in Equals.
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

        #endregion
    }
}
