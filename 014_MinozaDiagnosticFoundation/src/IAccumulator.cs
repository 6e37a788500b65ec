/*
 * Contract for accumulating valued samples by id, then resetting or outputting them.
 */
namespace Minoza.DiagnosticFoundation
{
    public interface IAccumulator
    {
        bool IsEnabled { get; }
        void Accumulate(string id, double value, string unit = "");
        void Reset();
        void Output();
    }
}
