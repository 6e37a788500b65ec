/*
 * Predefined actions that a digital input can trigger, such as enabling acquisition, external
 * pacing, encoder presets and firing.
 */
namespace Minoza.BusinessCore.DigitalInput
{
    public enum BuiltinActionType
    {
        EnableAcquisition,
        ExternalPace,
        PresetEncoder1,
        PresetEncoder2,
        EnableEncoder,
        EnableFiring,
        ExternalPacePassThru,
    }
}
