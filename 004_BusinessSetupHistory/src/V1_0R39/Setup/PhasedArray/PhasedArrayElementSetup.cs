/*
 * Describes one phased-array element by its enabled flag, number, and primary and secondary
 * indices, with full value semantics: == and != operators, typed and object Equals, and a hash
 * built from the same four fields, so equal elements always hash alike.
 */
using System;

namespace BusinessSetupHistory.V1_0R39.Setup.PhasedArray
{
    public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
    {
        #region Public Methods and Operators

        public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            // When either side is null, object.Equals(a, b) returns true only when both are null;
            // ReferenceEquals is used because calling == here would recurse into this operator.
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null)) return Equals(element1, element2);
            return element1.Equals(element2);
        }

        public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
        {
            if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null)) return !Equals(element1, element2);
            return !element1.Equals(element2);
        }

        public bool Equals(PhasedArrayElementSetup other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            // All four fields are compared exactly; no tolerance applies, since none of them is a
            // double.
            return Enabled.Equals(other.Enabled)
                   && Number.Equals(other.Number)
                   && PrimaryIndex.Equals(other.PrimaryIndex)
                   && SecondaryIndex.Equals(other.SecondaryIndex);
        }

        public override bool Equals(object obj)
        {
            var toCompare = obj as PhasedArrayElementSetup;
            return toCompare != null && Equals(toCompare);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: Enabled true hashes to 1, Number 2 gives 1*397^2=399, PrimaryIndex 0
                // gives 399*397=158403, and SecondaryIndex 0 gives 158403*397=62885991; unchecked
                // lets larger values wrap instead of throwing.
                int hash = Enabled.GetHashCode();
                hash = (hash * 397) ^ Number.GetHashCode();
                hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
                hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
                return hash;
            }
        }

        #endregion

        #region Public Fields

        public bool Enabled;
        public int Number;
        public int PrimaryIndex;
        public int SecondaryIndex;

        #endregion
    }
}
