using BaseUtil.Net.Math;
using System;

namespace Minoza.BusinessCore.Setup
{
	/// <summary>
	/// A-scan sample information
	/// </summary>
	public class AscanSampleInformation : IEquatable<AscanSampleInformation>
	{
		/// <summary>
		/// A-scan data minimal amplitude in LSB. 
		/// </summary>
		public int AscanAmplitudeSampleMin;

		/// <summary>
		/// A-scan data maximal amplitude in LSB. 
		/// </summary>
		public int AscanAmplitudeSampleMax = 32767;

		/// <summary>
		/// A-scan data time resolution in seconds. 
		/// </summary>
		public double AscanTimeResolution = 1E-08;

		/// <inheritdoc cref="System.IEquatable{T}.Equals(T)"/>
		public bool Equals(AscanSampleInformation other)
		{
			// The amplitude bounds are integers and must match exactly. The time resolution uses
			// Comparison's default tolerance rather than the 1e-14 used by the other setup
			// classes.
			if (other is null)
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return AscanAmplitudeSampleMin == other.AscanAmplitudeSampleMin &&
				AscanAmplitudeSampleMax == other.AscanAmplitudeSampleMax &&
				Comparison.AreApproximatelyEqual(AscanTimeResolution, other.AscanTimeResolution);
		}

		/// <inheritdoc cref="object.Equals(object)"/>
		public override bool Equals(object obj)
		{
			if (obj is null)
			{
				return false;
			}
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			// This overload requires the exact same runtime type, so a derived instance never
			// equals a base instance through it. The typed Equals makes no such check.
			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((AscanSampleInformation)obj);
		}

		/// <inheritdoc cref="object.GetHashCode"/>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
