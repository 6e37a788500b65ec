/*
 * Describes an axis grid: its cell count, its start and end, and its line styles.
 */
using Minoza.Model.Setup.Enums;

namespace Minoza.Model.Setup.Layout
{
	public class AxisGridDefinition
	{
		public uint CellQuantity;
		public double Start;
		public double End;
		public LineStyle LineStyle;
		public LineStyle BoundaryLineStyle;
	}
}
