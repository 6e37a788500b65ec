/*
 * Three cursor kinds numbered 0 to 2, and Reference is the zero default.
 */
namespace ModelSetupHistory.V1_0R23.Setup.Enums
{
    public enum CursorType

    {

        Reference = 0,

        Measure = 1,

        Data = 2,
    }
}
