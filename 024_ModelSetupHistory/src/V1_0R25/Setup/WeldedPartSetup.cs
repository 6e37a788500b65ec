/*
 * Wraps one WeldSetup and passes equality, hashing and cloning to it, so a welded part compares
 * and copies by its weld's values.
 */
using System;
using ModelSetupHistory.V1_0R25.Setup.Enums;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class WeldedPartSetup : IEquatable<WeldedPartSetup>
    {
        /// <summary>
        /// Starts with a new WeldSetup, so a new part has a weld with default flags and no template
        /// type.
        /// </summary>
        public WeldSetup Weld = new WeldSetup();

        public bool Equals(WeldedPartSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (this == other)
            {
                return true;
            }
            return object.Equals(Weld, other.Weld);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (this == obj)
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ModelSetupHistory.V1_0R25.Setup.WeldedPartSetup)obj);
        }

        public override int GetHashCode()
        {
            // A null Weld hashes as 0; otherwise the weld's own hash is used, matching the
            // object.Equals comparison above.
            return ((Weld != null) ? Weld.GetHashCode() : 0);
        }

        public ModelSetupHistory.V1_0R25.Setup.WeldedPartSetup Clone()
        {
            return new ModelSetupHistory.V1_0R25.Setup.WeldedPartSetup
            {
                Weld = Weld.Clone()
            };
        }
    }
}
