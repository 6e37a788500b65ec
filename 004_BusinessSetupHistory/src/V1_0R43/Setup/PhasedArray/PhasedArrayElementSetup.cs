/*
 * Holds one array element's enabled flag, number and primary and secondary indices. It has exact
 * value equality, a hash over all four fields, and == and != operators that match Equals.
 */
using System;

namespace BusinessSetupHistory.V1_0R43.Setup.PhasedArray
{
	public class PhasedArrayElementSetup: IEquatable<PhasedArrayElementSetup>
	{
		public bool Enabled;
		public int Number;
		public int PrimaryIndex;
		public int SecondaryIndex;

		public bool Equals(PhasedArrayElementSetup other)
        {
            // other == null calls the overloaded operator. That operator sees a null side and
            // falls back to object.Equals, so no recursion occurs.
            if (other == null) return false;

            if (ReferenceEquals(this, other)) return true;

            return Enabled.Equals(other.Enabled)
                && Number.Equals(other.Number)
                && PrimaryIndex.Equals(other.PrimaryIndex)
                && SecondaryIndex.Equals(other.SecondaryIndex);
        }

		public override bool Equals(object obj)
		{
			var setup = obj as PhasedArrayElementSetup;
			return setup != null && Equals(setup);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Example: Enabled true (hash 1), Number 2 and both indices 0 give 399, then
				// 158403, then 62885991.
				int hash = Enabled.GetHashCode();
				hash = (hash * 397) ^ Number.GetHashCode();
				hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
				hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
				return hash;
			}
		}

		public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
		{
			// ReferenceEquals avoids calling these operators recursively. When either side is
			// null, object.Equals returns true only if both are null.
			if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
				return Equals(element1, element2);
			return element1.Equals(element2);
		}

		public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
		{
			if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
				return !Equals(element1, element2);
			return !element1.Equals(element2);
		}
	}
}
