namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// Disabled timer that Diagnostic uses for its timer and timer outputer: the same as
    /// NullTimerAccumulator, nothing is timed and Stop returns zero.
    /// </summary>
    internal class NullTimer : NullTimerAccumulator
    {
    }
}
