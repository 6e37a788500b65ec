namespace Minoza.BusinessCore.PlatformAccess.Interface
{
    /// <summary>
    /// Event level.
    /// </summary>
    public enum EventLevel
    {
        /// <summary>
        /// Normal operating condition
        /// </summary>
        Normal,

        /// <summary>
        /// System should emit beep tone
        /// </summary>
        Beep,

        /// <summary>
        /// System should display a message
        /// </summary>
        Message,

        /// <summary>
        /// System should have a warning
        /// </summary>
        Warning,
    }
}
