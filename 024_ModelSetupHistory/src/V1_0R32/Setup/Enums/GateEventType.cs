/*
 * Whether a gate event is a crossing or a peak; Crossing is zero.
 */
namespace ModelSetupHistory.V1_0R32.Setup.Enums
{
  public enum GateEventType {
    Crossing,
    Peak
  }
}
