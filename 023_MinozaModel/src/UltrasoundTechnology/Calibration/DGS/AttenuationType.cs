/*
 * Chooses between Auto and UserDefined attenuation for DGS calibration, defaulting to Auto.
 */
namespace Minoza.Model.UltrasoundTechnology.Calibration.DGS
{
	public enum AttenuationType
	{
		Auto,
		UserDefined
	}
}
