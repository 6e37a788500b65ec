/*
 * Whether ultrasound values are expressed in time or in distance.
 */
namespace ModelSetupHistory.V1_0R32.Setup.Enums
{
  public enum UltrasoundUnitType {
    Time,
    Distance,
  }
}
