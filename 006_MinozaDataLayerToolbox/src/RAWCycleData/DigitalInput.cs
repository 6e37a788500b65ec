/*
 * Builds a test DigitalInput whose mask keeps only the two low bits of cycleId, so cycleId 6 gives
 * 2.
 */
using Minoza.DataComponent.RawData;

namespace Minoza.DataLayerToolbox.RawCycleData
{
	/// <summary>
	///     Generate values used by tests
	/// </summary>
	internal static partial class Builder
	{
		public static class DigitalInput
		{
			public const ulong InputsMask = 0x3;

			public static DataComponent.RawData.DigitalInput Value(ulong cycleId)
			{
				return new DataComponent.RawData.DigitalInput
				{
					InputsMask = InputsMask & cycleId
				};
			}
		}
	}
}
