namespace ModelSetupHistory.V1_0R36.Setup.Enums {
  public enum GateID {
    I,
    A,
    B
  }
}
