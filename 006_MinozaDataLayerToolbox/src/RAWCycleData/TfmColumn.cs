/*
 * Builds a test TFMColumn with a fixed status mask of 2 and its Gain set to i, so index 4 gives
 * Gain 4.
 */
using Minoza.DataComponent.RawData;

namespace Minoza.DataLayerToolbox.RawCycleData
{
	/// <summary>
	///     Generate values used by tests
	/// </summary>
	internal static partial class Builder
	{
		public static class TfmColumn
		{
			public const uint StatusMask = 2u;

			public static DataComponent.RawData.TFMColumn Value(int i)
			{
				return new DataComponent.RawData.TFMColumn { StatusMask = StatusMask, Gain = i };
			}
		}
	}
}
