using System;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Value.Presentation
{
	/// <summary>
	/// Editable numeric property; IncrementValue and DecrementValue move the value by delta times
	/// the increment chosen in IncrementsChoice.
	/// </summary>
	public interface INumericProperty<T> : IReadOnlyNumericProperty<T>, IValueProperty<T>
	{
		new UnitType Unit { get; set; }

		/// <summary>
		/// Change the current value with the current increment
		/// </summary>
		/// <param name="delta">Multiplier to the current increment</param>
		void IncrementValue(int delta = 1);

		/// <summary>
		/// Change the current value with the current increment
		/// </summary>
		/// <param name="delta">Multiplier to the current increment</param>
		void DecrementValue(int delta = 1);

		/// <summary>
		/// Kept alongside IncrementsChoice, which replaces it.
		/// </summary>
		[Obsolete("Increment and Increments are replaced by IncrementsChoice (to choose the current increment) and 2 services (IncrementValue and DecrementValue) to change the value.")]
		new T Increment { get; set; }

		/// <summary>
		/// Selects the step that IncrementValue and DecrementValue use.
		/// </summary>
		IChoiceProperty<T> IncrementsChoice { get; }
	}
}
