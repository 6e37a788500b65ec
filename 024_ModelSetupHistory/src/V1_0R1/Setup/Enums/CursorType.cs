/*
 * Reference is 0, Measure 1, Data 2, by declaration order.
 */
namespace ModelSetupHistory.V1_0R1.Setup.Enums
{
    public enum CursorType
    {
        Reference,
        Measure,
        Data,
    }
}
