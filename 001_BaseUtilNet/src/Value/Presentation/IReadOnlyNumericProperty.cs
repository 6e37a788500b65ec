/*
 * A read-only numeric presenter value with bounds, displayed decimal digits and unit, plus
 * increment members.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Value.Presentation
{
	public interface IReadOnlyNumericProperty<T> : IReadOnlyValueProperty<T>
	{
		T Minimum { get; }
		T Maximum { get; }

		int DecimalDigits { get; }
		UnitType Unit { get; }

		/// <summary>
		/// Per the Obsolete messages, Increment and Increments give way to IncrementsChoice and the
		/// IncrementValue and DecrementValue services.
		/// </summary>
		[Obsolete("Increment and Increments are replaced by IncrementsChoice (to choose the current increment) and 2 services (IncrementValue and DecrementValue) to change the value.")]
		T Increment { get; set; }

		[Obsolete("Increment and Increments are replaced by IncrementsChoice (to choose the current increment) and 2 services (IncrementValue and DecrementValue) to change the value.")]
		IReadOnlyList<T> Increments { get; }

		IReadOnlyChoiceProperty<T> IncrementsChoice { get; }
	}
}
