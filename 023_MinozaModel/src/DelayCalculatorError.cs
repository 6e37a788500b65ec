/*
 * Reasons a delay calculation can report, covering probe, wedge and specimen mismatches, plus
 * None.
 */
namespace Minoza.Model
{
	public enum DelayCalculatorError
	{
		ProbeAndWedgeAreIncompatible,
		ProbeReversionOnWedgeIsNotSupported,
		ProbeConfigurationIsNotSupported,
		SpecimenDiameterSmallerThanWedgeLength,
		DualProbeHasNoWedge,
		UnknownCalculatorError,
		/// <summary>
		/// Declared last, None has the value 6, so a default-initialised DelayCalculatorError is
		/// ProbeAndWedgeAreIncompatible rather than None.
		/// </summary>
		None,
	}
}
