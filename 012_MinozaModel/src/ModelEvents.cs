/*
 * Exposes model-level notifications to subscribers. The playback tracker event has no storage of
 * its own and forwards every subscription to the playback command manager; the other two events
 * are raised by internal Notify methods.
 */
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore;
using Minoza.Model.Playback;
using Minoza.Model.Validation;

namespace Minoza.Model
{
    /// <summary>
    /// Contains delegates available to data subscribers.
    /// </summary>
    public class ModelEvents : IEvents
    {
        private readonly IInternalPlaybackCommandManager _playbackCommandManager;

        public event BusinessParameterAdjustedHandler BusinessParameterAdjusted;
        public event InvalidTfmDelaysHandler InvalidTfmDelays;

        public event PlaybackTrackerEventHandler PlayBackTracker
        {
            // Handlers attach directly to the manager, so they are called whenever the manager
            // raises the event.
            add { _playbackCommandManager.PlayBackTracker += value; }
            remove { _playbackCommandManager.PlayBackTracker -= value; }
        }

        internal ModelEvents(IInternalPlaybackCommandManager playbackCommandManager)
        {
            _playbackCommandManager = playbackCommandManager;
        }

        internal void NotifyInvalidTfmDelays(IEnumerable<GroupInformation> businessGroupInformations)
        {
            // Each business entry becomes a pair of group id and error message. The whole list is
            // built before the event is raised, and the event is raised even when the list is
            // empty.
            var allInvalidTfmDelaysGroupInformation = businessGroupInformations.Select(t => new InvalidDelaysGroupInformation(t.GroupId, t.ErrorMessage)).ToList();
            InvalidTfmDelays?.Invoke(allInvalidTfmDelaysGroupInformation);
        }

        internal void NotifyBusinessParameterAdjusted(IEnumerable<AdjustmentType> adjustments)
        {
            BusinessParameterAdjusted?.Invoke(adjustments);
        }
    }
}
