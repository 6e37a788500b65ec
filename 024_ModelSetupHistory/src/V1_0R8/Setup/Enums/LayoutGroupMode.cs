/*
 * Layout group modes: Single is 0, the default, and Multiple is 1.
 */
namespace ModelSetupHistory.V1_0R8.Setup.Enums
{
    public enum LayoutGroupMode
    {
        Single = 0,
        Multiple = 1,
    }
}
