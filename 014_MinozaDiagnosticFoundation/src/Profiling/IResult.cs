namespace Minoza.DiagnosticFoundation.Profiling
{
    /// <summary>
    /// Results of one scenario run, as its scenario produces them.
    /// </summary>
    public interface IResult
    {
    }
}
