/*
 * Builds a test CycleInfo holding cycleId and configId, with TimeStamp set to cycleId cast to int,
 * so 42 gives 42.
 */
using Minoza.DataComponent.RawData;

namespace Minoza.DataLayerToolbox.RawCycleData
{
	/// <summary>
	///     Generate values used by tests
	/// </summary>
	internal static partial class Builder
	{
		public static class ContextCycleInfo
		{
			public static CycleInfo Value(ulong cycleId, ConfigId configId)
			{
				return new CycleInfo
				{
					TimeStamp = (int)cycleId,
					CycleId = cycleId,
					ConfigId = configId
				};
			}
		}
	}
}
