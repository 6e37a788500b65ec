/*
 * Holds the cursor state: a moving mode, ten cursor positions along the amplitude, ultrasound,
 * index and scan axes, and two display switches. The positions are compared through
 * Comparison.AreApproximatelyEqual with ModelSetup.DoublePrecision as the tolerance, while the
 * mode and switches are compared exactly. The hash covers only the exactly compared fields, and
 * Clone copies every field by value.
 */
namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;

    using BaseUtil.Net.Math;

    using ModelSetupHistory.V1_0R5.Setup.Enums;

    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        public CursorMovingMode MovingMode;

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

        public bool ShowCursor;
        public bool ShowCursorValues;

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

            // The check stops at the first mismatch, testing MovingMode before any position. Each
            // position pair is handed to Comparison.AreApproximatelyEqual with the tolerance
            // 1.0E-14 from ModelSetup.DoublePrecision, so two positions need not be bit-for-bit
            // identical to match, and the two switches are compared last.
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
                   && ShowCursor == other.ShowCursor
                   && ShowCursorValues == other.ShowCursorValues;
        }

        /// <summary>
        /// The as cast makes a null or differently typed argument return false through the typed
        /// overload.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as CursorsSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The ten positions are left out because Equals does not compare them exactly;
                // only fields Equals checks with == feed the hash, so any two setups Equals
                // accepts get the same hash. Example: MovingMode hashing to 0, ShowCursor true,
                // ShowCursorValues false: (17*23 + 0)*23 + 1 = 8994, then 8994*23 + 0 = 206862.
                int hash = 17;
                hash = hash * 23 + MovingMode.GetHashCode();
                hash = hash * 23 + ShowCursor.GetHashCode();
                hash = hash * 23 + ShowCursorValues.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Every field is a value type, so the copy is independent and matches the original
        /// exactly.
        /// </summary>
        public CursorsSetup Clone()
        {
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
