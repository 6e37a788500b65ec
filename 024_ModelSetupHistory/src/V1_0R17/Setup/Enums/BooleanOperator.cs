/*
 * Two operators with implicit values: And is 0 and Or is 1.
 */
namespace ModelSetupHistory.V1_0R17.Setup.Enums
{
    public enum BooleanOperator
    {
        And,
        Or,
    }
}
