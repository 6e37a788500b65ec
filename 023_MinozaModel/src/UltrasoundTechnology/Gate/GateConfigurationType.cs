/*
 * Gate configuration kinds; unlike GeometryType, SoundPath is 0 here, so convert by name.
 */
namespace Minoza.Model.UltrasoundTechnology.Gate {
	public enum GateConfigurationType {
		SoundPath,
		TrueDepth,
	}
}
