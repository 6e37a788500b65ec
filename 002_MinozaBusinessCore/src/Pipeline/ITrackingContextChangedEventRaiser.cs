/*
 * Lets a component raise the tracked-context changed event for one context id.
 */
namespace Minoza.BusinessCore.Pipeline
{
    internal interface ITrackingContextChangedEventRaiser
    {
        void RaiseTrackingContextChangedEvent(uint trackedContextId);
    }
}
