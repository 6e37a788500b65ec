/*
 * Two peak selection modes, Highest at zero and First at one, set explicitly.
 */
namespace ModelSetupHistory.V1_0R27.Setup.Enums
{
    public enum GatePeakType

    {

        Highest = 0,

        First = 1,
    }
}
