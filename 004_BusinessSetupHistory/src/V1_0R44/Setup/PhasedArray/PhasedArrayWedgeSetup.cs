using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R44.Setup.PhasedArray
{
	/// <summary>
	///     This class stores the PhasedArray wedge setup.
	/// </summary>
	public class PhasedArrayWedgeSetup 
		: IEquatable<PhasedArrayWedgeSetup>
	{
		/// <summary>
		///     Gets or sets the wedge model.
		/// </summary>
		public string Model;

		/// <summary>
		///     Gets or sets the wedge serie.
		/// </summary>
		public string Serie;

		/// <summary>
		///     Gets or sets the wedge serial number.
		/// </summary>
		public string SerialNumber;

		/// <summary>
		///     Gets or sets the wedge angle.
		/// </summary>
		public double Angle;

		/// <summary>
		///     Gets or sets the wedge height.
		/// </summary>
		public double Height;

		/// <summary>
		///     Gets or sets the wedge length.
		/// </summary>
		public double Length;

		/// <summary>
		///     Gets or sets the wedge width.
		/// </summary>
		public double Width;

		/// <summary>
		///     Gets or sets the wedge pocket depth.
		/// </summary>
		public double PocketDepth;

		/// <summary>
		///     Gets or sets the wedge velocity.
		/// </summary>
		public double Velocity;

		/// <summary>
		///     Gets or sets the offset setup.
		/// </summary>
		public PhasedArrayWedgeOffsetSetup Offset;

		/// <summary>
		///     Gets setup for the wedge calibration profile.
		/// </summary>
		public PhasedArrayWedgeCalibrationProfileSetup CalibrationProfile;

		#region IEquatable<PhasedArrayWedgeSetup> implementation

		/// <summary>
		/// Model, Serie and SerialNumber go through object.Equals, which compares string contents,
		/// with null equal only to null. The dimensions and Velocity allow 1e-14. Offset and
		/// CalibrationProfile use their own Equals, which apply Comparison's default tolerance.
		/// </summary>
		public bool Equals(PhasedArrayWedgeSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return Equals(Model, other.Model) 
				&& Equals(Serie, other.Serie) 
				&& Equals(SerialNumber, other.SerialNumber)
				&& Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
				&& Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
				&& Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
				&& Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
				&& Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14)
				&& Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14)
				&& Equals(Offset, other.Offset) 
				&& Equals(CalibrationProfile, other.CalibrationProfile);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as PhasedArrayWedgeSetup);
		}

		/// <summary>
		/// This is a constant hash, as in the calibration profile. It stays consistent with the
		/// tolerant Equals, but every instance lands in one bucket.
		/// </summary>
		public override int GetHashCode()
		{
			return 0;
		}
		#endregion
	}
}
