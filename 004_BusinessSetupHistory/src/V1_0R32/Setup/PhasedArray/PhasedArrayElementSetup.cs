/*
 * Identifies one transducer element by an enabled flag, a number, and primary and secondary
 * indices. The class provides value equality, a matching hash, and == and != operators. Every
 * field is compared exactly and the hash mixes the same four fields, so equal elements always hash
 * alike.
 */
using System;

namespace BusinessSetupHistory.V1_0R32.Setup.PhasedArray
{
    public class PhasedArrayElementSetup:IEquatable<PhasedArrayElementSetup>
    {
        #region Properties

        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex;
        #endregion

        #region Public functions

        public bool Equals(PhasedArrayElementSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            { return true; }

            return Enabled.Equals(other.Enabled) && Number.Equals(other.Number) && PrimaryIndex.Equals(other.PrimaryIndex) && SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            PhasedArrayElementSetup element = obj as PhasedArrayElementSetup;
            return element != null && Equals(element);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = Enabled.GetHashCode();
                // Each step multiplies the running hash by 397 and XORs in the next field. The
                // unchecked block lets the multiplication wrap instead of throwing when built with
                // overflow checking.
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // ReferenceEquals is used rather than == null, because == here would call this
            // operator again. When either side is null, static object.Equals decides: two nulls
            // are equal and a single null is not, so the instance call below never gets a null
            // receiver.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                return Equals(element1, element2);
            }

            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // This mirrors operator == so that != always returns the opposite result.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
            {
                return !Equals(element1, element2);
            }

            return !element1.Equals(element2);
        }
        #endregion

    }
}
