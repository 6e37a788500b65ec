/*
 * Builds test RawCScan values whose status mask, crossing and peak positions, start and end all
 * come from fixed constants.
 */
using Minoza.DataComponent.RawData;

namespace Minoza.DataLayerToolbox.RawCycleData
{
	/// <summary>
	///     Generate values used by tests
	/// </summary>
	internal static partial class Builder
	{
		public static class CscanData
		{
			public const uint StatusMask = 0;
			public const float AbsolutePositionCrossing = 1.333e-8f;
			public const float AbsolutePositionPeak = 2.222e-6f;
			public const ulong AbsoluteStart = 0x1UL;
			public const ulong AbsoluteEnd = 0x64UL;

			/// <summary>
			/// Peak is the only field taken from i, so entries differ only by peak; index 7 gives
			/// Peak 7.
			/// </summary>
			public static RawCScan Value(int i)
			{
				return new RawCScan
				{
					StatusMask = StatusMask,
					Peak = i,
					AbsolutePositionCrossing = AbsolutePositionCrossing,
					AbsolutePositionPeak = AbsolutePositionPeak,
					AbsoluteStart = AbsoluteStart,
					AbsoluteEnd = AbsoluteEnd
				};
			}
		}
	}
}
