/*
 * Three position kinds, valued 0 to 2, with Measure first.
 */
namespace ModelSetupHistory.V1_0R24.Setup.Enums
{
    public enum PositionType

    {

        Measure = 0,

        Reference = 1,

        Data = 2,
    }
}
