/*
 * Fills pointsQty shorts with index plus contextId, cast to short; contextId 5 gives 5, 6, 7 and
 * so on.
 */
namespace Minoza.DataLayerToolbox.RawCycleData
{
	/// <summary>
	///     Generate values used by tests
	/// </summary>
	internal static partial class Builder
	{
		public static class AscanAmplitude16
		{
			public static short[] Value(uint contextId, int pointsQty)
			{
				short[] d = new short[pointsQty];
				for (short i = 0; i < pointsQty; i++)
				{
					d[i] = (short)(i + contextId);
				}

				return d;
			}
		}
	}
}
