using System;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    /// <summary>
    /// Version numbers are of the form x_y[abr]z
    /// x = Major number (user visible releases, big functionality differences)
    /// y = Minor number (internal version numbering)
    /// [abr] type of build [D]evelopment / [A]dvanced or special without test / [B]eta (for test) / [R]elease
    /// z = version being built (increased after each build)
    ///
    /// For Vxx_yAb or Vxx_yDz or Vxx_yBz or Vxx_yRz format:
    /// Xx : Identifier is associated to algorithms higher than 0R0 Or the Io System is higher than 03yy
    /// </summary>
    public class Version : IEquatable<Version>
    {
        /// <summary>
        /// Build letters in the order given in the summary, so their underlying values run from 0
        /// for D to 3 for R.
        /// </summary>
        public enum BuildType
        {
            D,
            A,
            B,
            R
        }

        /// <summary>
        /// Each number is a byte, so Major, Minor and Build range from 0 to 255.
        /// </summary>
        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        public Version()
        {
        }

        /// <summary>
        /// Copies all four fields. Passing null throws NullReferenceException.
        /// </summary>
        public Version(Version other)
        {
            this.Major = other.Major;
            this.Minor = other.Minor;
            this.Type = other.Type;
            this.Build = other.Build;
        }

        /// <summary>
        /// Hash code based on full value
        /// </summary>
        public override int GetHashCode()
        {
            // XOR of the four parts, so equal versions always hash alike. Swapped numbers share a
            // hash: 1_2R3 gives 1^2^3^3 = 3, and 2_1R3 also gives 3.
            return this.Major ^ this.Minor ^ (int)this.Type ^ this.Build;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as Version);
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
            return this.Major == version.Major
                   && this.Minor == version.Minor
                   && this.Type == version.Type
                   && this.Build == version.Build;
        }

        public override string ToString()
        {
            // The enum prints by its name. For example Major 1, Minor 0, Type R and Build 45 give
            // "V1_0R45".
            return $"V{this.Major}_{this.Minor}{this.Type}{this.Build}";
        }
    }
}
