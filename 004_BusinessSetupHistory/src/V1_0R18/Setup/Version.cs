/*
 * Holds a four-part version, compares versions field by field and formats a version as a short
 * text tag.
 */
using System;

namespace BusinessSetupHistory.V1_0R18.Setup
{
	public class Version
	{
		public enum BuildType
		{
			D,
			A,
			B,
			R
		}

		public byte Major;
		public byte Minor;
		public BuildType Type;
		public byte Build;

		public Version()
		{ }

		public Version(Version other)
		{
			Major = other.Major;
			Minor = other.Minor;
			Type = other.Type;
			Build = other.Build;
		}

		public override int GetHashCode()
		{
			// With Major 1, Minor 0, Type R (underlying value 3 as the fourth member) and Build
			// 18, this gives 1 ^ 0 ^ 3 ^ 18 = 16.
			return Major ^ Minor ^ (int)Type ^ Build;
		}

		public override bool Equals(object other)
		{
			return Equals(other as Version);
		}

		public bool Equals(Version version)
		{
			if (version == null)
				return false;

			if (ReferenceEquals(this, version))
				return true;

			return Major == version.Major &&
				   Minor == version.Minor &&
				   Type == version.Type &&
				   Build == version.Build;
		}

		public override string ToString()
		{
			// Major 1, Minor 0, Type R and Build 18 give V1_0R18.
			return $"V{Major}_{Minor}{Type}{Build}";
		}
	}
}
