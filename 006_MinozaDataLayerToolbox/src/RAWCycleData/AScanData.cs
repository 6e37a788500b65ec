/*
 * Builds a test RawAScan with a fixed status mask, starting i × 1e-7 and ending 10e-6 later.
 */
using Minoza.DataComponent.RawData;

namespace Minoza.DataLayerToolbox.RawCycleData
{
	/// <summary>
	///     Generate values used by tests
	/// </summary>
	internal static partial class Builder
	{
		public static class AScanData
		{
			public static RawAScan Value(int i)
			{
				float us = i * 1e-07f;
				return new RawAScan
				{
					StatusMask = 6u,
					AbsoluteStart = us,
					AbsoluteEnd = us + 10e-6f
				};
			}
		}
	}
}
