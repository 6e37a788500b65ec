/*
 * Two boolean operators: And is zero and Or is one, set explicitly.
 */
namespace ModelSetupHistory.V1_0R28.Setup.Enums
{
    public enum BooleanOperator

    {

        And = 0,

        Or = 1,
    }
}
