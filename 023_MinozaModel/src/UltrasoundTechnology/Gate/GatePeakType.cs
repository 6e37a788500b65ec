/*
 * Two peak selection kinds; Highest is 0 and First is 1.
 */
namespace Minoza.Model.UltrasoundTechnology.Gate {
	public enum GatePeakType {
		Highest,
		First,
	}
}
