/*
 * Lists the roles a layout cursor can take: reference, measure or data.
 */
namespace Minoza.Model.Setup.Enums {
  public enum CursorType {
    Reference,
    Measure,
    Data
  }
}
