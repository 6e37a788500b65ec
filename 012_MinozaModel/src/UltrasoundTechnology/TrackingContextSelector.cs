/*
 * Context selector whose selection follows the context the business pipeline reports as tracked.
 * It subscribes to the pipeline's context tracking changes on construction, writes each tracked id
 * into SelectedContextID, and unsubscribes when disposed. _isSubscribed keeps subscribe and
 * unsubscribe from running twice.
 */
using BaseUtil.Net.Collections;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model.Layout.Configuration;

namespace Minoza.Model.UltrasoundTechnology
{
    internal class TrackingContextSelector : ContextSelector
    {
        private IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private bool _isSubscribed;

        public TrackingContextSelector(IObservableReadOnlyList<IContext> contexts, IBusinessPipelineConfigurator businessPipelineConfigurator, uint groupId)
            : base(contexts, false, businessPipelineConfigurator, groupId, null, null, null)
        {
            _businessPipelineConfigurator = businessPipelineConfigurator;

            SubscribeToPipelineContextTracking();
        }

        private void UnsubscribeFromPipelineContextTracking()
        {
            if (_isSubscribed)
            {
                _businessPipelineConfigurator.UnsubscribeFromContextTrackingChanges(OnTrackedContextChanged);
                _isSubscribed = false;
            }
        }

        private void SubscribeToPipelineContextTracking()
        {
            if (!_isSubscribed)
            {
                _businessPipelineConfigurator.SubscribeToContextTrackingChanges(OnTrackedContextChanged);
                _isSubscribed = true;
            }
        }

        private void OnTrackedContextChanged(uint trackedContextId)
        {
            // The uint id is cast to int, so in an unchecked context an id above int.MaxValue
            // would become negative.
            SelectedContextID.Value = (int)trackedContextId;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeFromPipelineContextTracking();
                _businessPipelineConfigurator = null;
            }

            // The base class is disposed only after the pipeline subscription has been removed.
            base.Dispose(disposing);
        }
    }
}
