/*
 * Holds one cursor of an axis: its role, whether it is shown, and its value.
 */
using System;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Setup.Enums;
using BU = BaseUtil.Net;

namespace Minoza.Model.Setup.Layout
{
	public class LayoutItemCursor
	{
		public CursorType Type;
		public bool Show;
		public double Value;
	}
}
