namespace Minoza.DiagnosticFoundation.Profiling
{
    /// <summary>
    /// A scenario and its results, as a report holds them.
    /// </summary>
    public interface IScenarioResult
    {
    }
}
