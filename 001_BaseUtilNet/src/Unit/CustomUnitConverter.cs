/*
 * Extends UnitConverter with a caller-supplied pair of functions. Convert runs the custom function
 * and then the base conversion. ConvertBack runs the base reverse conversion first and the custom
 * back function last, so the two steps are undone in mirrored order.
 */
using System;
using System.Text;

namespace BaseUtil.Net.Unit
{
	public class CustomUnitConverter<T> : UnitConverter<T>
	{
		private readonly Func<T, T> _convertFunction;
		private readonly Func<T, T> _convertBackFunction;

		public CustomUnitConverter(UnitType targetUnit, UnitType sourceUnit, Func<T, T> convertFunction, Func<T, T> convertBackFunction)
			: base(targetUnit, sourceUnit)
		{
			if (convertFunction == null)
				throw new ArgumentNullException("convertFunction");

			if (convertBackFunction == null)
				throw new ArgumentNullException("convertBackFunction");

			_convertFunction = convertFunction;
			_convertBackFunction = convertBackFunction;
		}

		public override T Convert(T value)
		{
			var result = _convertFunction.Invoke(value);
			return base.Convert(result);
		}

		public override T ConvertBack(T value)
		{
			value = base.ConvertBack(value);
			return _convertBackFunction.Invoke(value);
		}

		public override IUnitConverter<T> Clone()
		{
			// The clone shares the same delegate instances and unit types as this converter.
			return new CustomUnitConverter<T>(this.TargetUnit, this.SourceUnit, _convertFunction, _convertBackFunction);
		}

		public void ForceRaiseChanged()
		{
			RaiseChanged();
		}
	}
}
