namespace ModelSetupHistory.V1_0R34.Setup.Enums {
  public enum GateID {
    I,
    A,
    B
  }
}
