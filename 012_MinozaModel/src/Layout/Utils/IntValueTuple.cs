/*
 * Holds a mutable pair of integers, First and Last, as a value type.
 */
namespace Minoza.Model.Layout.Utils
{
	internal struct IntValueTuple
	{
		public static readonly IntValueTuple Empty = new();

		public int First;

		public int Last;

		/// <summary>
		/// Sets First and Last to the same value, so the pair spans one value.
		/// </summary>
		public IntValueTuple(int value) : this()
		{
			First = value;
			Last = value;
		}
	}
}
