/*
 * A T converter between settable source and target units, with convertibility checks and cloning.
 */
namespace BaseUtil.Net.Unit
{
	public interface IUnitConverter<T>: IValueConverter<T>
	{
		UnitType TargetUnit { get; set; }
		UnitType SourceUnit { get; set; }

		bool IsConvertible(UnitType unit1, UnitType unit2);
		IUnitConverter<T> Clone();
	}
}
