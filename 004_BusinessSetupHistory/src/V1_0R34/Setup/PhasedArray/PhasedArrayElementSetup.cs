/*
 * Identifies one transducer element by its number and two position indices, plus an enabled flag.
 * It has full value semantics: a typed Equals, a hash over the same four fields, and == and !=
 * operators built on them.
 */
using System;

namespace BusinessSetupHistory.V1_0R34.Setup.PhasedArray
{
	public class PhasedArrayElementSetup : IEquatable<PhasedArrayElementSetup>
	{
		public bool Enabled;

		public int Number;

		/// <summary>
		/// Combining with <see cref="SecondaryIndex"/> give the location of element in the transducer.
		/// </summary>
		public int PrimaryIndex;

		/// <summary>
		/// Combining with <see cref="PrimaryIndex"/> give the location of element in the transducer.
		/// </summary>
		public int SecondaryIndex;


		public bool Equals(PhasedArrayElementSetup other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}
			
			return Enabled.Equals(other.Enabled)
				   && Number.Equals(other.Number)
				   && PrimaryIndex.Equals(other.PrimaryIndex)
				   && SecondaryIndex.Equals(other.SecondaryIndex);
		}


		public override bool Equals(object obj)
		{
			return this.Equals(obj as PhasedArrayElementSetup);
		}


		/// <summary>
		/// Combines the four fields by multiplying by 397 and then XOR-ing; unchecked lets the
		/// products wrap. Enabled true with zeros elsewhere gives 1, then 397, then 157609, then
		/// 62570773.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int hash = Enabled.GetHashCode();
				hash = (hash * 397) ^ Number.GetHashCode();
				hash = (hash * 397) ^ PrimaryIndex.GetHashCode();
				hash = (hash * 397) ^ SecondaryIndex.GetHashCode();
				return hash;
			}
		}


		/// <summary>
		/// ReferenceEquals, not ==, tests for null so that the operator does not call itself. When
		/// one side is null, object.Equals returns true only when both are null.
		/// </summary>
		public static bool operator ==(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
		{
			if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
			{
				return Equals(element1, element2);
			}

			return element1.Equals(element2);
		}


		public static bool operator !=(PhasedArrayElementSetup element1, PhasedArrayElementSetup element2)
		{
			if (ReferenceEquals(element1, null) || ReferenceEquals(element2, null))
			{
				return !(Equals(element1, element2));
			}

			return !(element1.Equals(element2));
		}
	}
}
