/*
 * Lists seven calibration kinds with fixed integer values zero through six.
 */
namespace Minoza.Model.UltrasoundTechnology.Calibration {
	public enum CalibrationType {
		Sensitivity = 0,
		WedgeDelay = 1,
		Velocity = 2,
		Combinable = 3,
		Sizing = 4,
		Encoder = 5,
		WedgeProfiler = 6,
	}
}
