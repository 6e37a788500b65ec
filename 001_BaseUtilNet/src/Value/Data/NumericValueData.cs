/*
 * Immutable carrier for a comparable value with its resolution and unit, shaped like
 * BoundedValueData without the minimum and maximum; the constructor stores its arguments without
 * validation.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Value.Data
{
	public struct NumericValueData<T> where T : IComparable
	{
		#region Properties

		public T Value { get; }
		
		public T Resolution { get; }

		public UnitType Unit { get; }

		#endregion

		#region Constructor

		public NumericValueData(T value, T resolution, UnitType unit)
		{
			this.Value = value;
			this.Resolution = resolution;
			this.Unit = unit;
		}

		#endregion
	}
}
