/*
 * Holds cursor state: a moving mode, reference and measure positions on the amplitude, ultrasound,
 * index and scan axes, data positions on the scan and index axes, and two visibility flags.
 * Positions compare approximately at ModelSetup.DoublePrecision, while the mode and flags compare
 * exactly. The hash uses only the fields that compare exactly, which keeps it consistent with the
 * tolerant Equals, and Clone copies every field.
 */
using System;
using BaseUtil.Net.Math;

using ModelSetupHistory.V1_0R8.Setup.Enums;

namespace ModelSetupHistory.V1_0R8.Setup
{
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

            // Each of the ten positions goes through Comparison.AreApproximatelyEqual with the
            // shared 1e-14 tolerance rather than ==. A new position field should follow the same
            // pattern and must also be copied in Clone.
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

        public override bool Equals(object other)
        {
            // A null argument, or one that is not a CursorsSetup, becomes null through the as cast
            // and compares unequal.
            return Equals(other as CursorsSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The ten doubles are left out of the hash on purpose. Two setups that Equals
                // accepts may still differ slightly in a position, so they would hash differently
                // if positions were included. Setups with the same mode and flags always share a
                // bucket.
                int hash = 17;
                hash = hash * 23 + MovingMode.GetHashCode();
                hash = hash * 23 + ShowCursor.GetHashCode();
                hash = hash * 23 + ShowCursorValues.GetHashCode();
                return hash;
            }
        }

        public CursorsSetup Clone()
        {
            // Copies all thirteen fields. A clone therefore compares equal to its source, because
            // its positions are identical.
            var cursorsSetup = new CursorsSetup();
            cursorsSetup.MovingMode = MovingMode;
            cursorsSetup.AmplitudeMeasureCursorPosition  = AmplitudeMeasureCursorPosition;
            cursorsSetup.AmplitudeReferenceCursorPosition = AmplitudeReferenceCursorPosition;
            cursorsSetup.UltrasoundReferenceCursorPosition = UltrasoundReferenceCursorPosition;
            cursorsSetup.UltrasoundMeasureCursorPosition = UltrasoundMeasureCursorPosition;
            cursorsSetup.IndexReferenceCursorPosition  = IndexReferenceCursorPosition;
            cursorsSetup.IndexMeasureCursorPosition = IndexMeasureCursorPosition;
            cursorsSetup.ScanReferenceCursorPosition = ScanReferenceCursorPosition;
            cursorsSetup.ScanMeasureCursorPosition = ScanMeasureCursorPosition;
            cursorsSetup.ScanDataCursorPosition = ScanDataCursorPosition;
            cursorsSetup.IndexDataCursorPosition = IndexDataCursorPosition;
            cursorsSetup.ShowCursor = ShowCursor;
            cursorsSetup.ShowCursorValues = ShowCursorValues;

            return cursorsSetup;
        }
    }
}
