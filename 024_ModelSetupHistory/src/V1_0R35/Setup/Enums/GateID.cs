namespace ModelSetupHistory.V1_0R35.Setup.Enums {
  public enum GateID {
    I,
    A,
    B
  }
}
