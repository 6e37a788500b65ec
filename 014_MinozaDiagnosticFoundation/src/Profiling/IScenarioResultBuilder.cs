/*
 * Combines a scenario and its result into one scenario result.
 */
namespace Minoza.DiagnosticFoundation.Profiling
{
    public interface IScenarioResultBuilder
    {
        IScenarioResult CreateScenarioResult(IScenario scenario, IResult result);
    }
}
