using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R1.Setup.Enums;

namespace ModelSetupHistory.V1_0R1.Setup
{
    /// <summary>
    /// Application context setup configuration for Cursors.
    /// </summary>
    public class CursorsSetup: IEquatable<CursorsSetup>
    {
        /// <summary>
        /// Cursor moving mode
        /// </summary>
        public CursorMovingMode MovingMode;
        /// <summary>
        /// Amplitude measure cursor position in dB.
        /// </summary>
        public double AmplitudeMeasureCursorPosition;
        /// <summary>
        /// Amplitude reference cursor position in dB.
        /// </summary>
        public double AmplitudeReferenceCursorPosition;
        /// <summary>
        /// Ultrasound axis reference cursor position.
        /// </summary>
        public double UltrasoundReferenceCursorPosition;
        /// <summary>
        /// Ultrasound axis measure cursor position.
        /// </summary>
        public double UltrasoundMeasureCursorPosition;
        /// <summary>
        /// Index axis (probe position) reference cursor position.
        /// </summary>
        public double IndexReferenceCursorPosition;
        /// <summary>
        /// Index axis (probe position) measure cursor position.
        /// </summary>
        public double IndexMeasureCursorPosition;
        /// <summary>
        /// Scan axis (probe position) reference cursor position.
        /// </summary>
        public double ScanReferenceCursorPosition;
        /// <summary>
        /// Scan axis (probe position) measure cursor position.
        /// </summary>
        public double ScanMeasureCursorPosition;
        /// <summary>
        /// Scan axis data cursor position.
        /// </summary>
        public double ScanDataCursorPosition;
        /// <summary>
        /// Index axis data cursor position.
        /// </summary>
        public double IndexDataCursorPosition;
        /// <summary>
        /// true for showing cursor, otherwise false.
        /// </summary>
        public bool ShowCursor;
        /// <summary>
        /// true for showing cursor values (axis equivalences), otherwise false.
        /// </summary>
        public bool ShowCursorValues;

        #region Implementation of IEquatable<CursorsSetup>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(CursorsSetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            // Same reference: skips the tolerance comparisons.
            if (this == other)
            {
                return true;
            }

            // The cursor positions are compared within ModelSetup.DoublePrecision (1.0E-14) rather
            // than exactly. Changing that shared constant also changes equality for
            // GeneralDisplaySetup.PercentageMode. MovingMode and the two Show flags are compared
            // exactly.
            return
                MovingMode == other.MovingMode &&
                Comparison.AreApproximatelyEqual(AmplitudeMeasureCursorPosition, other.AmplitudeMeasureCursorPosition, ModelSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(AmplitudeReferenceCursorPosition, other.AmplitudeReferenceCursorPosition, ModelSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(UltrasoundReferenceCursorPosition, other.UltrasoundReferenceCursorPosition, ModelSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(UltrasoundMeasureCursorPosition, other.UltrasoundMeasureCursorPosition, ModelSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(IndexReferenceCursorPosition, other.IndexReferenceCursorPosition, ModelSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(IndexMeasureCursorPosition, other.IndexMeasureCursorPosition, ModelSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(ScanReferenceCursorPosition, other.ScanReferenceCursorPosition, ModelSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(ScanMeasureCursorPosition, other.ScanMeasureCursorPosition, ModelSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(ScanDataCursorPosition, other.ScanDataCursorPosition, ModelSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(IndexDataCursorPosition, other.IndexDataCursorPosition, ModelSetup.DoublePrecision) &&
                ShowCursor == other.ShowCursor &&
                ShowCursorValues == other.ShowCursorValues;
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="other">The object to compare with the current object. </param><filterpriority>2</filterpriority>
        public override bool Equals(object other)
        {
            // The as-cast gives null for an unrelated type, so such objects compare unequal
            // through the typed overload.
            return Equals(other as CursorsSetup);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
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

        #endregion

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public CursorsSetup Clone()
        {
            // Every field is a double, a bool or an enum, so the copy is fully independent of the
            // original. Equality on the copy holds because the values are identical, not just
            // within tolerance.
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
    }
}
