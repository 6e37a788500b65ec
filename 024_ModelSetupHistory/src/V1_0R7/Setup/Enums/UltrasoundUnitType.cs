/*
 * Selects whether ultrasound values are expressed as time or as distance.
 */
namespace ModelSetupHistory.V1_0R7.Setup.Enums
{
    public enum UltrasoundUnitType
    {
        Time = 0,
        Distance = 1,
    }
}
