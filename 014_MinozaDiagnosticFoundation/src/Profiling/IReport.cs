/*
 * Report that collects scenario results and saves them to a file.
 */
namespace Minoza.DiagnosticFoundation.Profiling
{
    public interface IReport
    {
        void AddScenarioResult(IScenarioResult scenarioResult);
        void SaveToFile(string fileName);
    }
}
