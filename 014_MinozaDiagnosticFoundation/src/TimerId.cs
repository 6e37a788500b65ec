namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// Key under which a timer or accumulation is kept; a missing id gets the default name.
    /// </summary>
    public static class TimerId
    {
        public const string DefaultTimerId = "Default";

        public static string GetValidTimerId(string timerId)
        {
            return string.IsNullOrEmpty(timerId) ? DefaultTimerId : timerId;
        }
    }
}
