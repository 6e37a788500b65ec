namespace Minoza.BusinessCore.Setup
{
    ///<summary>
    /// class to watch the setup changed.
    ///</summary>
    internal class SetupChangedWatcher : ISetupChangedWatcher, ISetupChangedEventRaiser
    {
        /// <summary>
        /// Listeners receive only the source string; a null source means the change was announced
        /// without naming where it came from.
        /// </summary>
        public event SetupChangedEventHandler SetupChanged;

        /// <summary>
        /// Raise the setchange event
        /// </summary>
        public void RaiseSetupChangedEvent()
        {

            // Delegates with a null source so both overloads share one raise path.
            RaiseSetupChangedEvent(null);
        }

        /// <summary>
        /// Raise the setchange event
        /// </summary>
        public void RaiseSetupChangedEvent(string sourceOfChange)
        {

            // notify top layer the update is invoked
            SetupChanged?.Invoke(sourceOfChange);
        }
    }
}
