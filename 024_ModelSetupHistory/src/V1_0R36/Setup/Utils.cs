/*
 * List helpers: a null-aware ordered comparison and an element-by-element copy through ICloneable.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R36.Setup
{
	public static class Utils
	{
		/// <summary>
		/// Two nulls are equal and a single null is unequal; otherwise elements are compared in
		/// order with default equality.
		/// </summary>
		public static bool AreListEquals<T>(IReadOnlyList<T> list1, IReadOnlyList<T> list2) => list1 == null ? list2 == null : list2 == null ? false : list1.SequenceEqual(list2);

		public static List<T> CloneList<T>(IReadOnlyList<T> list)
			where T:ICloneable
		{
			// A null list yields null, not an empty list.
			if (list == null) return null;
			var ret = new List<T>();
			foreach (var el in list)
			{
				// Clone is called on each element, so every element must be non-null.
				var clone = (T)el.Clone();
				ret.Add(clone);
			}
			return ret;
		}
	}
}
