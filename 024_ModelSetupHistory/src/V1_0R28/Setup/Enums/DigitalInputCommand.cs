/*
 * Six digital input commands with fixed explicit values zero to five, in the order listed.
 */
namespace ModelSetupHistory.V1_0R28.Setup.Enums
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
