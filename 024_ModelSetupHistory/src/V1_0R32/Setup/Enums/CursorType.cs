/*
 * Kinds of cursor: reference, measure or data; Reference is the zero default.
 */
namespace ModelSetupHistory.V1_0R32.Setup.Enums
{
  public enum CursorType {
    Reference,
    Measure,
    Data
  }
}
