/*
 * Chooses between time and distance units, and an unset value means Time.
 */
namespace ModelSetupHistory.V1_0R20.Setup.Enums
{
    public enum UltrasoundUnitType

    {

        Time = 0,

        Distance = 1,
    }
}
