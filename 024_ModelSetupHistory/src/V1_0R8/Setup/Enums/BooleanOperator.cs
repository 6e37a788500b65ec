/*
 * Two boolean operators with explicit values, And 0 and Or 1.
 */
namespace ModelSetupHistory.V1_0R8.Setup.Enums
{
    public enum BooleanOperator
    {
        And = 0,
        Or = 1,
    }
}
