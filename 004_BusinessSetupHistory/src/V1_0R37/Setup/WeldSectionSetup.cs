/*
 * Holds the height of one weld section and compares heights within 1e-14.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R37.Setup
{
    public class WeldSectionSetup : IEquatable<WeldSectionSetup>
    {
        /// <summary>
        /// Starts at 0, so two newly created sections compare equal.
        /// </summary>
        public double Height = 0;

        public bool Equals(WeldSectionSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14);
        }

        public override bool Equals(object other)
        {
            // The as cast maps null or another type to null, which the typed Equals rejects.
            return Equals(other as WeldSectionSetup);
        }

        public override int GetHashCode()
        {
            // Equality uses a tolerance on Height, so every instance shares one hash code.
            return 0;
        }
    }
}
