/*
 * Plain data: show and enable flags, plus a start value and a ratio.
 */
using ModelSetupHistory.V1_0R36.Setup.Enums;

namespace ModelSetupHistory.V1_0R36.Setup.Layout
{
	public class LayoutItemZoom
	{
		public bool Show;
		public bool Enable;
		public double Start;
		public double Ratio;
	}
}
