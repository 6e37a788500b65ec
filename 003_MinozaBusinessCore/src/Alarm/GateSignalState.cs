namespace Minoza.BusinessCore.Alarm
{
    /// <summary>State of reaching amplitude threshold.</summary>
    public enum GateSignalState
    {
        /// <summary>Signaled.</summary>
        Signaled,

        /// <summary>Not signaled.</summary>
        NotSignaled
    }
}
