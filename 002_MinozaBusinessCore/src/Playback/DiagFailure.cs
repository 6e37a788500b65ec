namespace Minoza.BusinessCore.Playback
{
    /// <summary>
    /// Areas named at the start of the diagnostic messages.
    /// </summary>
    internal enum DiagFailure
    {
        DataPlayback,
    }
}
