using Minoza.DataComponent;

namespace Minoza.DataLayerToolbox.RawCycleData
{
	/// <summary>
	///     Generate values used by tests
	/// </summary>
	internal static partial class Builder
	{
		public static class Encoders
		{
			public const int Qty = 3;

			/// <summary>
			/// XOR with 0xA makes positions differ from their index; 0 gives 10 and 3 gives 9.
			/// </summary>
			public static EncoderValue Value(int i)
			{
				return new EncoderValue { Position = i ^ 0xA };
			}
		}
	}
}
