/*
 * Layout group mode: single or multiple; Single is the zero default.
 */
namespace ModelSetupHistory.V1_0R3.Setup.Enums
{
    public enum LayoutGroupMode
    {
        Single,
        Multiple,
    }
}
