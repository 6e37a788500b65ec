using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Manages scan area properties
	/// </summary>
	public class DataAreaSetup : IEquatable<DataAreaSetup>
	{
		/// <summary>
		/// Gets or sets the scan start.
		/// </summary>
		/// <value>
		/// The scan start.
		/// </value>
		public double ScanStart;

		/// <summary>
		/// Gets or sets the scan end.
		/// </summary>
		/// <value>
		/// The scan end.
		/// </value>
		public double ScanEnd;

		/// <summary>
		/// Gets or sets the scan resolution.
		/// </summary>
		/// <value>
		/// The scan resolution.
		/// </value>
		public double ScanResolution;

		/// <summary>
		/// Gets or sets the index start.
		/// </summary>
		/// <value>
		/// The index start.
		/// </value>
		public double IndexStart;

		/// <summary>
		/// Gets or sets the index end.
		/// </summary>
		/// <value>
		/// The index end.
		/// </value>
		public double IndexEnd;

		/// <summary>
		/// Gets or sets the index resolution.
		/// </summary>
		/// <value>
		/// The index resolution.
		/// </value>
		public double IndexResolution;

		/// <summary>
		/// Returns true if the data objects are equals
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals(DataAreaSetup other)
		{
			// There is no same-instance shortcut here, so comparing an object with itself still
			// reads all six fields. A null argument never matches.
			if (other == null) { return false; }

			// All bounds and resolutions use the same 1e-14 tolerance; no field here is compared
			// exactly.
			return Comparison.AreApproximatelyEqual( ScanStart, other.ScanStart, 1e-14)
			       && Comparison.AreApproximatelyEqual(ScanEnd, other.ScanEnd, 1e-14)
			       && Comparison.AreApproximatelyEqual(ScanResolution, other.ScanResolution, 1e-14)
			       && Comparison.AreApproximatelyEqual( IndexStart, other.IndexStart, 1e-14)
			       && Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, 1e-14)
			       && Comparison.AreApproximatelyEqual(IndexResolution, other.IndexResolution, 1e-14);
		}

		/// <summary>
		/// Returns true if the data objects are equals
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public override bool Equals(object other)
		{
			// A null or non-DataAreaSetup argument becomes null through as, so it compares
			// unequal.
			return Equals(other as DataAreaSetup);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			return 0;
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns></returns>
		public DataAreaSetup Clone()
		{
			// Every field is a double, so this shallow copy shares nothing with the source and can
			// be changed on its own. The as cast cannot yield null because MemberwiseClone keeps
			// the runtime type.
			return MemberwiseClone() as DataAreaSetup;
		}
	}
}
