/*
 * Holds the cursor settings: a moving mode, ten cursor positions as doubles and two display flags.
 * Equals compares the mode exactly, and each position within ModelSetup.DoublePrecision using
 * Comparison.AreApproximatelyEqual. The flags are compared last. The hash leaves the positions out
 * so that it stays consistent with this tolerant comparison. Clone copies all thirteen fields.
 */
using ModelSetupHistory.V1_0R9.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R9.Setup
{
	public class CursorsSetup : IEquatable<CursorsSetup>
	{
		public CursorMovingMode MovingMode;

		/// <summary>
		/// The ten position fields are all compared with a tolerance rather than exactly.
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

		public bool ShowCursor;

		public bool ShowCursorValues;

		public bool Equals(CursorsSetup other)
		{
			if (other == null)
			{
				return false;
			}
			if (this == other)
			{
				return true;
			}
			// MovingMode is checked first, then nine of the ten positions, each against its
			// counterpart with the shared 1E-14 tolerance; any miss returns false.
			if (MovingMode != other.MovingMode || !BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(AmplitudeMeasureCursorPosition, other.AmplitudeMeasureCursorPosition, ModelSetup.DoublePrecision) || !BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(AmplitudeReferenceCursorPosition, other.AmplitudeReferenceCursorPosition, ModelSetup.DoublePrecision) || !BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(UltrasoundReferenceCursorPosition, other.UltrasoundReferenceCursorPosition, ModelSetup.DoublePrecision) || !BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(UltrasoundMeasureCursorPosition, other.UltrasoundMeasureCursorPosition, ModelSetup.DoublePrecision) || !BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(IndexReferenceCursorPosition, other.IndexReferenceCursorPosition, ModelSetup.DoublePrecision) || !BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(IndexMeasureCursorPosition, other.IndexMeasureCursorPosition, ModelSetup.DoublePrecision) || !BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ScanReferenceCursorPosition, other.ScanReferenceCursorPosition, ModelSetup.DoublePrecision) || !BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ScanMeasureCursorPosition, other.ScanMeasureCursorPosition, ModelSetup.DoublePrecision) || !BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ScanDataCursorPosition, other.ScanDataCursorPosition, ModelSetup.DoublePrecision))
			{
				return false;
			}
			// The tenth position, IndexDataCursorPosition, is checked with the same tolerance.
			if (!BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(IndexDataCursorPosition, other.IndexDataCursorPosition, ModelSetup.DoublePrecision))
			{
				return false;
			}
			// The display flags must match exactly.
			if (ShowCursor != other.ShowCursor || ShowCursorValues != other.ShowCursorValues)
			{
				return false;
			}
			return true;
		}

		public override bool Equals(object other)
		{
			return Equals(other as CursorsSetup);
		}

		/// <summary>
		/// Only the mode and the two flags feed the hash. Two setups whose positions differ by less
		/// than the tolerance compare equal, so their hashes must match as well, and hashing the
		/// raw doubles could break that.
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
		/// Every field is a value type, so the copy is fully independent and compares equal to the
		/// original.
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
