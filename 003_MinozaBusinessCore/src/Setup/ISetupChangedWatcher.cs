/*
 * Lets listeners subscribe to setup changes. The handler receives a string naming the source.
 */
namespace Minoza.BusinessCore.Setup
{
    public interface ISetupChangedWatcher
    {
        event SetupChangedEventHandler SetupChanged;
    }
}
