/*
 * Lets a caller raise the setup-changed notification on demand.
 */
namespace Minoza.BusinessCore.Setup
{
    public interface ISetupChangedEventRaiser
    {
        void RaiseSetupChangedEvent();
    }
}
