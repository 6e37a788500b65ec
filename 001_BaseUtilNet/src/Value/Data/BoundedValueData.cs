/*
 * Immutable carrier bundling a comparable value with its resolution, unit, minimum and maximum; it
 * stores them as given and never checks that the value lies between the bounds.
 */
using System;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Value.Data
{
	public struct BoundedValueData<T> where T : IComparable
	{
		#region Properties

		public T Value { get; }

		public T Resolution { get; }

		public UnitType Unit { get; }

		public T Minimum { get; }

		public T Maximum { get; }

		#endregion 

		#region Constructor

		/// <summary>
		/// The parameter order puts the bounds before the unit, unlike the property order.
		/// </summary>
		public BoundedValueData(T value, T resolution, T minimum, T maximum, UnitType unit)
		{
			this.Value = value;
			this.Resolution = resolution;
			this.Unit = unit;
			this.Minimum = minimum;
			this.Maximum = maximum;
		}

		#endregion
	}
}
