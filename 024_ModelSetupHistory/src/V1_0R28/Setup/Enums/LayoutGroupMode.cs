/*
 * Layout grouping modes with explicit values: Single is zero and Multiple is one.
 */
namespace ModelSetupHistory.V1_0R28.Setup.Enums
{
    public enum LayoutGroupMode

    {

        Single = 0,

        Multiple = 1,
    }
}
