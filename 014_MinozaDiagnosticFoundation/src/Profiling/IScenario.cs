namespace Minoza.DiagnosticFoundation.Profiling
{
    /// <summary>
    /// One profiled case: initialized, run while timed, then cleaned up.
    /// </summary>
    public interface IScenario
    {
        string Name { get; }
        string FormatedDescription { get; }
        void Initialize();
        void Run();
        void Cleanup();
        string GenerateFormatedResults(long profilingDurationMilliseconds);
        IResult GenerateResults(long profilingDurationMilliseconds);
    }
}
