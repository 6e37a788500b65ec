/*
 * Contract for comparing two values of T, with or without an epsilon.
 */
namespace Minoza.DiagnosticFoundation.Comparer
{
    public interface IComparisonStrategy<T>
    {
        bool Compare(T valueToCompare, T comparedToValue);
        bool Compare(T valueToCompare, T comparedToValue, T epsilon);
    }
}
