using Minoza.DataComponent;

namespace Minoza.DataLayerToolbox.RawCycleData
{
	/// <summary>
	///     Generate values used by tests
	/// </summary>
	internal static partial class Builder
	{
		public static class CscanValue
		{
			/// <summary>
			/// The C-scan value equals the index, so the expected value can be checked directly.
			/// </summary>
			public static DataComponent.CScanValue Value(int i)
			{
				return new DataComponent.CScanValue { Value = i };
			}
		}
	}
}
