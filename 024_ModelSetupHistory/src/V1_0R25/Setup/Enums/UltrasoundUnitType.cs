/*
 * Ultrasound values are expressed in Time (0) or Distance (1).
 */
namespace ModelSetupHistory.V1_0R25.Setup.Enums
{
    public enum UltrasoundUnitType

    {

        Time = 0,

        Distance = 1,
    }
}
