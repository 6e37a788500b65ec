/*
 * Sizes a layout node along one direction by a proportion, pixel limits and a real pixel size.
 */
using Minoza.Model.Setup.Enums;

namespace Minoza.Model.Setup.Layout
{
	public class LayoutItemDimension
	{
		public double LayoutProportion;

		public int MinimumPixels; 
		public int MaximumPixels; 
		public int RealSizePixels;
		public bool IsMultiLastNode;
	}
}
