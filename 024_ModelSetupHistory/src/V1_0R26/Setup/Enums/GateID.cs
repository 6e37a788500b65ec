/*
 * Three values, 0 to 2; I, being zero, is the default.
 */
namespace ModelSetupHistory.V1_0R26.Setup.Enums
{
    public enum GateID

    {

        I = 0,

        A = 1,

        B = 2,
    }
}
