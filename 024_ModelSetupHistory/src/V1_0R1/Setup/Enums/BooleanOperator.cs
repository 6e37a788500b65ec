/*
 * Two operators: And is 0 (the default) and Or is 1.
 */
namespace ModelSetupHistory.V1_0R1.Setup.Enums
{
    public enum BooleanOperator
    {
        And,
        Or,
    }
}
