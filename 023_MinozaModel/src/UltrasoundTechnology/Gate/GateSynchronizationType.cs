/*
 * Four gate synchronization choices, implicitly valued 0 to 3.
 */
namespace Minoza.Model.UltrasoundTechnology.Gate {
	public enum GateSynchronizationType {
		Pulse,
		GateICrossing,
		GateAPeak,
		GateACrossing,
	}
}
