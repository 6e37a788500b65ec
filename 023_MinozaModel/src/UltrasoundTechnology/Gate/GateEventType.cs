/*
 * Two gate event kinds, crossing and peak, with implicit values 0 and 1.
 */
namespace Minoza.Model.UltrasoundTechnology.Gate {
	public enum GateEventType {
		Crossing,
		Peak,
	}
}
