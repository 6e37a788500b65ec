/*
 * Lists the actions a digital input can trigger, numbered by order from zero.
 */
namespace Minoza.Model.Setup.Enums {
  public enum DigitalInputCommand {
    PresetEncoder1,
    PresetEncoder2,
    ToggleAcquisitionAnalysisState,
    EnableFiring,
    SaveData,
    ClearData
  }
}
