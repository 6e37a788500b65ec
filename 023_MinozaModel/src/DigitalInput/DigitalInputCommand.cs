/*
 * Commands that can be assigned to a digital input through IDigitalInput.InputCommand.
 */
namespace Minoza.Model.DigitalInput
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
