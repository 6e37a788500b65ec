/*
 * Tells whether an interval boundary is closed or opened.
 */
namespace BaseUtil.Net.Interval
{
	public enum BoundaryOpenness
	{
		Closed,
		Opened
	}
}
