/*
 * Represents a version number as major, minor, build type and build number, compared exactly and
 * printed in a compact form. The copy constructor duplicates all four fields into a new instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BusinessSetupHistory.V1_0R32.Setup
{
	public class Version : IEquatable<Version>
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
		{
		}

		public Version(Version other)
		{
			Major = other.Major;
			Minor = other.Minor;
			Type = other.Type;
			Build = other.Build;
		}

		public override int GetHashCode()
		{
			// XOR ignores field order, so swapping the values of Major and Minor gives the same
			// hash. For example, 1, 0, R and 32 give 1 ^ 0 ^ 3 ^ 32 = 34, because R is the fourth
			// enum member.
			return Major ^ Minor ^ (int)Type ^ Build;
		}

		public override bool Equals(object other)
		{
			return Equals(other as Version);
		}

		public bool Equals(Version version)
		{
			if (version == null)
			{
				return false;
			}

			if (ReferenceEquals(this, version))
			{
				return true;
			}

			return (Major == version.Major)
				   && (Minor == version.Minor)
				   && (Type == version.Type)
				   && (Build == version.Build);
		}

		public override string ToString()
		{
			// The enum prints its member name. For example, Major 1, Minor 0, Type R and Build 32
			// produce "V1_0R32".
			return $"V{Major}_{Minor}{Type}{Build}";
		}
	}
}
