/*
 * Single or multiple grouping, and an unset value means Single.
 */
namespace ModelSetupHistory.V1_0R22.Setup.Enums
{
    public enum LayoutGroupMode

    {

        Single = 0,

        Multiple = 1,
    }
}
