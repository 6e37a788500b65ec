/*
 * Names the six relational tests that a comparison can apply.
 */
namespace Minoza.DiagnosticFoundation.Comparer
{
    public enum ComparisonOperator
    {
        Equal,
        NotEqual,
        SmallerThan,
        SmallerOrEqualThan,
        GreaterThan,
        GreaterOrEqualThan
    }
}
