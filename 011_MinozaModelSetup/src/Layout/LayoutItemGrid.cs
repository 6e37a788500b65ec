/*
 * Says whether a scan's grid is shown and in which color.
 */
using Minoza.Model.Setup.Enums;
using BU = BaseUtil.Net;

namespace Minoza.Model.Setup.Layout
{
	public class LayoutItemGrid
	{
		public bool ShowGrid;
		public BU.Value.Presentation.Color Color;
	}
}
