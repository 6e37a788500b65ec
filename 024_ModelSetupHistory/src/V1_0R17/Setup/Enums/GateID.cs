/*
 * Gate identifiers with positional values I 0, A 1, B 2, so reordering shifts them.
 */
namespace ModelSetupHistory.V1_0R17.Setup.Enums
{
    public enum GateID
    {
        I,
        A,
        B,
    }
}
