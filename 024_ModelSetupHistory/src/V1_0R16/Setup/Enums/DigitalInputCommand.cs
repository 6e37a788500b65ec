/*
 * Commands for a digital input, numbered implicitly from 0 (PresetEncoder1) through 5 (ClearData).
 */
namespace ModelSetupHistory.V1_0R16.Setup.Enums
{
    public enum DigitalInputCommand
    {
        PresetEncoder1,
        PresetEncoder2,
        ToggleAcquisitionAnalysisState,
        EnableFiring,
        SaveData,
        ClearData,
    }
}
