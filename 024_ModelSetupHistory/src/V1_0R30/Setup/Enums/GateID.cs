namespace ModelSetupHistory.V1_0R30.Setup.Enums
{
  public enum GateID {
    I,
    A,
    B
  }
}
