/*
 * Cursor kinds with explicit values: Reference is zero, Measure one and Data two.
 */
namespace ModelSetupHistory.V1_0R29.Setup.Enums
{
    public enum CursorType

    {

        Reference = 0,

        Measure = 1,

        Data = 2,
    }
}
