/*
 * Layout group modes, where Single is 0 and Multiple is 1 implicitly.
 */
namespace ModelSetupHistory.V1_0R16.Setup.Enums
{
    public enum LayoutGroupMode
    {
        Single,
        Multiple,
    }
}
