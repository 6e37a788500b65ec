/*
 * Sample bit widths; each member's value equals its bit count.
 */
namespace Minoza.DataLayerToolbox.RawCycleData
{
	public enum DataSize
	{
		EightBits = 8,
		TwelveBits = 12,
		SixteenBits = 16
	}
}
