/*
 * Lists the two attenuation modes, automatic and user defined, with fixed values 0 and 1.
 */
namespace Minoza.Model.UltrasoundTechnology.Calibration {
	public enum AttenuationType {
		Auto = 0,
		UserDefined = 1,
	}
}
