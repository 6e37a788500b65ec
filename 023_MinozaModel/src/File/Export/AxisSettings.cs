/*
 * Immutable description of one export axis: its unit, start and end values, resolution and number
 * of cells, all set once through the constructor.
 */
namespace Minoza.Model.File.Export
{
    using BaseUtil.Net.Unit;
    
    public class AxisSettings
	{
		public UnitType Unit { get; }
		public double Start { get; }
		public double End { get; }
		public double Resolution { get; }
		public int CellQuantity { get; }

		public AxisSettings(UnitType unit, double start, double end, double resolution, int cellQuantity)
		{
            Unit = unit;
			Start = start;
            End = end;
            Resolution = resolution;
            CellQuantity = cellQuantity;
        }
	}
}
