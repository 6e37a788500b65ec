/*
 * Three cursor kinds valued 0 to 2; Reference is 0 and the default.
 */
namespace ModelSetupHistory.V1_0R4.Setup.Enums
{
    public enum CursorType
    {
        Reference = 0,
        Measure = 1,
        Data = 2,
    }
}
