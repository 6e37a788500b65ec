/*
 * Lists the physical quantity families a unit can belong to, with None as the default zero value.
 */
namespace BaseUtil.Net.Unit
{
	public enum UnitCategory
	{
		None,
		Length,
		Time,
		AngularMeasure,
		Velocity,
		Frequency,
		Temperature,
		AmplitudeGain,
		AmplitudeGainPerTime,
		Energy,
		Density,
		Attenuation,
		AttenuationOverDistance,
		StepPerLength
	}
}
