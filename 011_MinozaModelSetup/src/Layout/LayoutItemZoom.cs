/*
 * Holds an axis zoom: whether it is shown and enabled, its start and its ratio.
 */
using Minoza.Model.Setup.Enums;

namespace Minoza.Model.Setup.Layout
{
	public class LayoutItemZoom
	{
		public bool Show;
		public bool Enable;
		public double Start;
		public double Ratio;
	}
}
