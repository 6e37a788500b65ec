namespace ModelSetupHistory.V1_0R31.Setup.Enums
{
  /// <summary>
  /// Eight alarm conditions valued 0 to 7; inserting a member shifts the values after it.
  /// </summary>
  public enum AlarmConditionType {
    GateA,
    GateB,
    GateI,
    NotGateA,
    NotGateB,
    NotGateI,
    UnderMinimumThickness,
    AboveMaximumThickness,
  }
}
