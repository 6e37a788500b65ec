using System;

namespace BusinessSetupHistory.V1_0R26.Setup
{
	/// <summary>
	/// Version management
	/// </summary>
	public class Version : IEquatable<Version>
	{
		/// <summary>
		/// Build type
		/// </summary>
		public enum BuildType
		{
			/// <summary>
			/// The members take the implicit values 0 to 3 in this order. Reordering them changes
			/// the numbers that are stored, compared and hashed.
			/// </summary>
			D,
			A,
			B,
			R
		}

		/// <summary>
		/// Major version
		/// </summary>
		public byte Major;
		/// <summary>
		/// Minor version
		/// </summary>
		public byte Minor;
		/// <summary>
		/// Build type
		/// </summary>
		public BuildType Type;
		/// <summary>
		/// Build counter
		/// </summary>
		public byte Build;

		/// <summary>
		/// Creates default version
		/// </summary>
		public Version() { }
		/// <summary>
		/// Deep copies another Version
		/// </summary>
		/// <param name="other">Copies the source</param>
		public Version(Version other)
		{
			// A null source throws NullReferenceException. All fields are value types, so the copy
			// is independent of the source.
			Major = other.Major;
			Minor = other.Minor;
			Type = other.Type;
			Build = other.Build;
		}

		/// <summary>
		/// Hash code
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Equal versions always hash alike, but distinct ones can collide. For example,
			// swapping Major and Minor gives the same hash. Major 1, Minor 0, R (3), Build 26
			// gives 1^0^3^26 = 24.
			return Major ^ Minor ^ (int)Type ^ Build;
		}

		/// <summary>
		/// Tests two Version objects for equality
		/// </summary>
		/// <param name="other">Object to compare against this one</param>
		/// <returns>true if the objects are equal</returns>
		public override bool Equals(object other)
		{
			return Equals(other as Version);
		}

		/// <summary>
		/// Tests two Version objects for equality
		/// </summary>
		/// <param name="version">Version to compare against this one</param>
		/// <returns>true if the objects are equal</returns>
		public bool Equals(Version version)
		{
			if (version == null) { return false; }
			if (ReferenceEquals(this, version)) { return true; }

			return Major == version.Major
				&& Minor == version.Minor
				&& Type == version.Type
				&& Build == version.Build;
		}

		/// <summary>
		/// Converts the instance to a string in the form of Vn.n[ABDR]n
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Example: Major 1, Minor 0, Type R, Build 26 gives "V1_0R26". Type prints by its enum
			// name, not its number.
			return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
		}
	}
}
