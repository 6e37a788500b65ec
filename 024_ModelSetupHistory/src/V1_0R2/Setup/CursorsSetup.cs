/*
 * Holds cursor positions and display flags, with equality that treats positions within
 * ModelSetup.DoublePrecision as the same. Equals compares the moving mode and both flags exactly
 * and the ten double positions through Comparison.AreApproximatelyEqual. GetHashCode reads only
 * the exactly compared fields. Clone copies every field, so a clone compares equal to its source.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R2.Setup.Enums;

namespace ModelSetupHistory.V1_0R2.Setup
{
    public class CursorsSetup : IEquatable<CursorsSetup>
    {
        /// <summary>
        /// Compared exactly and part of the hash, unlike the double positions that follow.
        /// </summary>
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

            // Ten positions pass through Comparison.AreApproximatelyEqual with the shared
            // tolerance, while the mode and both flags must match exactly. The && chain stops at
            // the first mismatch.
            return MovingMode == other.MovingMode &&
                   Comparison.AreApproximatelyEqual(AmplitudeMeasureCursorPosition, other.AmplitudeMeasureCursorPosition,
                                                    ModelSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(AmplitudeReferenceCursorPosition, other.AmplitudeReferenceCursorPosition,
                                                    ModelSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(UltrasoundReferenceCursorPosition,
                                                    other.UltrasoundReferenceCursorPosition,
                                                    ModelSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(UltrasoundMeasureCursorPosition, other.UltrasoundMeasureCursorPosition,
                                                    ModelSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(IndexReferenceCursorPosition, other.IndexReferenceCursorPosition,
                                                    ModelSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(IndexMeasureCursorPosition, other.IndexMeasureCursorPosition,
                                                    ModelSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(ScanReferenceCursorPosition, other.ScanReferenceCursorPosition,
                                                    ModelSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(ScanMeasureCursorPosition, other.ScanMeasureCursorPosition,
                                                    ModelSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(ScanDataCursorPosition, other.ScanDataCursorPosition,
                                                    ModelSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(IndexDataCursorPosition, other.IndexDataCursorPosition,
                                                    ModelSetup.DoublePrecision) &&
                   ShowCursor == other.ShowCursor &&
                   ShowCursorValues == other.ShowCursorValues;
        }

        /// <summary>
        /// A null or non-CursorsSetup argument becomes null through as, and the typed Equals then
        /// returns false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as CursorsSetup);
        }

        /// <summary>
        /// Only the moving mode and the two flags feed the hash, so two setups whose positions
        /// differ but still compare equal within tolerance get the same hash. For example, with
        /// mode value 0 and both flags false the steps give 391, 8993 and 206839.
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
        /// Copies all thirteen fields, and each is a value type, so the copy shares nothing and its
        /// positions are bit-identical to the source.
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
