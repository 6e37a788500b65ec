namespace Minoza.Model.Setup.Enums {
  public enum GateID {
    I,
    A,
    B
  }
}
