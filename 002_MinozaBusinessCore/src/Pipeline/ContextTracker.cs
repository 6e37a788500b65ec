/*
 * Watches the context ID reported on each processing cycle and announces changes. ProcessCycle
 * compares the ID with the last one seen. On a change it stores the ID and, through a
 * synchronization callback, posts a call to the current synchronization context. That call
 * converts the ID with the context ID converter and raises the tracking-context-changed event.
 */
namespace Minoza.BusinessCore.Pipeline
{
    using System.Threading;
    using BaseUtil.Net.Extensions;
    using Minoza.Foundation.Threading;

    internal class ContextTracker
    {
        private uint _lastContextId;
        
        public const uint InvalidContextValue = uint.MaxValue;
        private readonly ITrackingContextChangedEventRaiser _trackingContextChangedEventRaiser;
        private readonly SynchronizationCallback _synchronizationCallback;
        private readonly IContextIdConverter _contextIdConverter;

        public ContextTracker(
            ITrackingContextChangedEventRaiser trackingContextChangedEventRaiser,
            IContextIdConverter contextIdConverter)
        {
            contextIdConverter.ThrowIfNull();

            this._trackingContextChangedEventRaiser = trackingContextChangedEventRaiser;
            // Starting from InvalidContextValue makes the first cycle with any other ID count as a
            // change.
            this._lastContextId = InvalidContextValue;
            this._contextIdConverter = contextIdConverter;
            this._synchronizationCallback = new SynchronizationCallback(value => this.ContextTrackingChanged((uint)value));
        }

        internal void ProcessCycle(uint dataComponentContextId)
        {
            this.CompareWithLastIdAndRaiseEvent(dataComponentContextId);
        }

        private void CompareWithLastIdAndRaiseEvent(uint currentCycleContextId)
        {
            if (_lastContextId == currentCycleContextId)
            {
                return;
            }

            this._lastContextId = currentCycleContextId;
            this._synchronizationCallback.Invoke(this._lastContextId);
        }

        private void ContextTrackingChanged(uint contextId)
        {
            // Current is read on the thread that runs the callback, and Post queues the raise on
            // that context instead of running it inline.
            SynchronizationContext.Current.Post((state) =>
                                                   this._trackingContextChangedEventRaiser.RaiseTrackingContextChangedEvent(this._contextIdConverter.FromDataComponent(contextId).ContextId),
                                                null);
        }
    }
}
