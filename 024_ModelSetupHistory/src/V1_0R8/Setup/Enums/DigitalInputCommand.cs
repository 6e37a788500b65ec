/*
 * Digital input commands set explicitly at 0 to 5; PresetEncoder1 is the default value.
 */
namespace ModelSetupHistory.V1_0R8.Setup.Enums
{
    public enum DigitalInputCommand
    {
        PresetEncoder1 = 0,
        PresetEncoder2 = 1,
        ToggleAcquisitionAnalysisState = 2,
        EnableFiring = 3,
        SaveData = 4,
        ClearData = 5,
    }
}
