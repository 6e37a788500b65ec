/*
 * Separates raising setup-changed events from watching them; handlers receive the change source as
 * a string.
 */
namespace Minoza.BusinessCore.Setup
{
    public delegate void SetupChangedEventHandler(string sourceOfChange);

    public interface ISetupChangedEventRaiser
    {
        void RaiseSetupChangedEvent();
    }

    public interface ISetupChangedWatcher
    {
        event SetupChangedEventHandler SetupChanged;
    }
}
