/*
 * Fills pointsQty floats with index plus contextId, so contextId 2 gives 2, 3, 4 and so on.
 */
namespace Minoza.DataLayerToolbox.RawCycleData
{
	/// <summary>
	///     Generate values used by tests
	/// </summary>
	internal static partial class Builder
	{
		public static class TfmAmplitudeNormalized
		{
			public static float[] Value(uint contextId, int pointsQty)
			{
				float[] d = new float[pointsQty];
				for (short i = 0; i < pointsQty; i++)
				{
					d[i] = i + contextId;
				}

				return d;
			}
		}
	}
}
