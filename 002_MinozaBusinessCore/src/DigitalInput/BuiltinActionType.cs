/*
 * Built-in digital input actions with explicit values 0 to 6, requested through
 * IDigitalInputCommandFactory.GetBuiltinCommand.
 */
namespace Minoza.BusinessCore.DigitalInput
{
	public enum BuiltinActionType
	{
		EnableAcquisition = 0,
		ExternalPace = 1,
		PresetEncoder1 = 2,
		PresetEncoder2 = 3,
		EnableEncoder = 4,
		EnableFiring = 5,
		ExternalPacePassThru = 6
	}
}
