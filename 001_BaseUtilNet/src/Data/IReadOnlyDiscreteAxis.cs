/*
 * Extends the read-only axis with a resolution, a count, index conversions and a resolution check.
 */
namespace BaseUtil.Net.Data
{
	public interface IReadOnlyDiscreteAxis : IReadOnlyAxis, IDiscreteToRealConverter
	{
		double Resolution { get; }
		int Count { get; }
		
		bool IsValueMatchResolution(double value);

		IReadOnlyDiscreteAxis CloneDiscreteAxis();
	}
}
