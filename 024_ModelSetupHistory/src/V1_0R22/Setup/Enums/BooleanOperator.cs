/*
 * Two operators, and And at zero is what an unset value means.
 */
namespace ModelSetupHistory.V1_0R22.Setup.Enums
{
    public enum BooleanOperator

    {

        And = 0,

        Or = 1,
    }
}
