/*
 * Plain data for a cursor: its type, whether it is shown, and a numeric value.
 */
using System;
using BaseUtil.Net.Value.Presentation;
using ModelSetupHistory.V1_0R36.Setup.Enums;
using BU = BaseUtil.Net;

namespace ModelSetupHistory.V1_0R36.Setup.Layout
{
	public class LayoutItemCursor
	{
		public CursorType Type;
		public bool Show;
		public double Value;
	}
}
