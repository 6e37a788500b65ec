/*
 * Lists A-scan extra range options, and None, as value zero, is the default.
 */
namespace Minoza.Model.UltrasoundTechnology
{
	public enum AscanExtraRangeType
	{
		None,
		Range_0_10,
		Range_5_5,
		Range_10_10
	}
}
