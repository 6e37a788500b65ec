using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R10.Setup.Enums;

namespace ModelSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Container for cursors setup.
    /// Contains the placement of the cursors between the different inspection axii.
    /// </summary>
    public class CursorsSetup : IEquatable<CursorsSetup>
    {

        /// <summary>
        /// Mode of cursor moving.
        /// </summary>
        public CursorMovingMode MovingMode;

        /// <summary>
        /// Position of the amplitude measure cursor in nanoseconds.
        /// </summary>
        public double AmplitudeMeasureCursorPosition;

        /// <summary>
        /// Position of the amplitude reference cursor in nanoseconds.
        /// </summary>
        public double AmplitudeReferenceCursorPosition;

        /// <summary>
        /// Position of the ultrasound reference cursor in nanoseconds.
        /// </summary>
        public double UltrasoundReferenceCursorPosition;

        /// <summary>
        /// Position of the ultrasound measure cursor in nanoseconds.
        /// </summary>
        public double UltrasoundMeasureCursorPosition;

        /// <summary>
        /// Position of the index reference cursor in millimeters for linear scans,
        /// and in degrees for rotary scans.
        /// </summary>
        public double IndexReferenceCursorPosition;

        /// <summary>
        /// Position of the index measure cursor in millimeters for linear scans,
        /// and in degrees for rotary scans.
        /// </summary>
        public double IndexMeasureCursorPosition;

        /// <summary>
        /// Position of the scan axis reference cursor in millimeters.
        /// </summary>
        public double ScanReferenceCursorPosition;

        /// <summary>
        /// Position of the scan axis measure cursor in millimeters.
        /// </summary>
        public double ScanMeasureCursorPosition;

        /// <summary>
        /// Position of the scan axis data cursor in millimeters.
        /// </summary>
        public double ScanDataCursorPosition;

        /// <summary>
        /// Position of the index axis data cursor in millimeters.
        /// </summary>
        public double IndexDataCursorPosition;

        /// <summary>
        /// Flag indicating whether to show the cursor display option.
        /// </summary>
        public bool ShowCursor;

        /// <summary>
        /// Flag indicating whether to show the measured and reference cursors values.
        /// </summary>
        public bool ShowCursorValues;

		/// <summary>
		/// The positions use different units (nanoseconds, millimeters, degrees), but one
		/// tolerance, ModelSetup.DoublePrecision, applies to all of them.
		/// </summary>
		public bool Equals(CursorsSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// The ten positions go through AreApproximatelyEqual with ModelSetup.DoublePrecision
			// instead of ==. MovingMode and the two flags compare exactly.
			return MovingMode == other.MovingMode
		    && AmplitudeMeasureCursorPosition.AreApproximatelyEqual(other.AmplitudeMeasureCursorPosition, ModelSetup.DoublePrecision)
		    && AmplitudeReferenceCursorPosition.AreApproximatelyEqual(other.AmplitudeReferenceCursorPosition, ModelSetup.DoublePrecision)
		    && UltrasoundReferenceCursorPosition.AreApproximatelyEqual(other.UltrasoundReferenceCursorPosition, ModelSetup.DoublePrecision)
		    && UltrasoundMeasureCursorPosition.AreApproximatelyEqual(other.UltrasoundMeasureCursorPosition, ModelSetup.DoublePrecision)
		    && IndexReferenceCursorPosition.AreApproximatelyEqual(other.IndexReferenceCursorPosition, ModelSetup.DoublePrecision)
		    && IndexMeasureCursorPosition.AreApproximatelyEqual(other.IndexMeasureCursorPosition, ModelSetup.DoublePrecision)
		    && ScanReferenceCursorPosition.AreApproximatelyEqual(other.ScanReferenceCursorPosition, ModelSetup.DoublePrecision)
		    && ScanMeasureCursorPosition.AreApproximatelyEqual(other.ScanMeasureCursorPosition, ModelSetup.DoublePrecision)
		    && ScanDataCursorPosition.AreApproximatelyEqual(other.ScanDataCursorPosition, ModelSetup.DoublePrecision)
		    && IndexDataCursorPosition.AreApproximatelyEqual(other.IndexDataCursorPosition, ModelSetup.DoublePrecision)
		    && ShowCursor == other.ShowCursor
		    && ShowCursorValues == other.ShowCursorValues;
		}

		public override bool Equals(object other)
        {
            // Any object that is not a CursorsSetup becomes null through the as-cast and never
            // matches.
            return Equals(other as CursorsSetup);
        }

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

        public CursorsSetup Clone()
        {
            // Every field is a value type, so a member-wise copy is a complete copy.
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
