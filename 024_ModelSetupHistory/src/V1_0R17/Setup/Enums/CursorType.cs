/*
 * Cursor kinds with implicit values: Reference is 0, Measure is 1 and Data is 2.
 */
namespace ModelSetupHistory.V1_0R17.Setup.Enums
{
    public enum CursorType
    {
        Reference,
        Measure,
        Data,
    }
}
