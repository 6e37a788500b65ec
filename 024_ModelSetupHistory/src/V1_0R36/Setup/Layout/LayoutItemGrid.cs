/*
 * Plain data: whether a grid is shown, and its color.
 */
using ModelSetupHistory.V1_0R36.Setup.Enums;
using BU = BaseUtil.Net;

namespace ModelSetupHistory.V1_0R36.Setup.Layout
{
	public class LayoutItemGrid
	{
		public bool ShowGrid;
		public BU.Value.Presentation.Color Color;
	}
}
