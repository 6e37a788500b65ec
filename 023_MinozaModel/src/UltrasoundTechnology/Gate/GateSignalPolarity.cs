/*
 * Three gate signal polarity choices, implicitly valued 0 to 2.
 */
namespace Minoza.Model.UltrasoundTechnology.Gate {
	public enum GateSignalPolarity {
		Absolute,
		Positive,
		Negative,
	}
}
