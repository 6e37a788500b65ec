/*
 * Read-only view of a named accumulation: its count, minimum, maximum, total and average.
 */
namespace Minoza.DiagnosticFoundation
{
    public interface IReadOnlyAccumulation
    {
        string Name { get; }
        long Count { get; }
        double Minimum { get; }
        double Maximum { get; }
        double Total { get; }
        double Average { get; }
    }
}
