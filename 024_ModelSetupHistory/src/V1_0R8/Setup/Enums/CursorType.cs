/*
 * Cursor kinds with explicit values 0 to 4; Reference is the default.
 */
namespace ModelSetupHistory.V1_0R8.Setup.Enums
{
    public enum CursorType
    {
        Reference = 0,
        Measure = 1,
        Data = 2,
        Context = 3,
        Column = 4,
    }
}
