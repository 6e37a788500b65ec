/*
 * Keeps a pipeline gate zone in step with the gate A box of a group's total focusing method
 * settings, but only for full matrix capture groups. SetCurrentGroup moves the Changed
 * subscription to the new group's gate, and SetUpdateZoneOnGateChanges switches pushing on or off.
 * While pushing is on, each gate change copies the gate's index, depth and threshold values into
 * the BoxGateData entries keyed 5u and, when present, 20u for that group ID. It then asks playback
 * to replay at the current data cursor.
 */
using System;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Playback
{
    internal sealed class BoxGateZoneUpdater : IDisposable
    {
        /// <summary>
        /// May be null: it is only used through a null-conditional call, so a missing manager only
        /// skips the replay.
        /// </summary>
        private readonly IPlaybackCommandManager _playbackCommandManager;
        private readonly IBusinessPipelineConfigurator _pipelineConfigurator;

        /// <summary>
        /// Starts false, so nothing is pushed to the pipeline until
        /// SetUpdateZoneOnGateChanges(true) is called.
        /// </summary>
        private bool _updateZoneOnGateChanges;
        private IGroup _group;
        private IBoxGate _boxGate;
        
        public BoxGateZoneUpdater(IPlaybackCommandManager playbackCommandManager, IBusinessPipelineConfigurator pipelineConfigurator)
        {
            pipelineConfigurator.ThrowIfNull("pipelineConfigurator");
            _playbackCommandManager = playbackCommandManager;
            _pipelineConfigurator = pipelineConfigurator;
        }

        public void Dispose()
        {
            // Turning the flag off before unsubscribing makes any gate event that is still
            // delivered a no-op.
            SetUpdateZoneOnGateChanges(false);
            RemoveEventHandler();
        }

        public void SetCurrentGroup(IGroup group)
        {
            // Unsubscribes from the previous gate first, so a rejected or repeated group never
            // leaves two handlers attached.
            RemoveEventHandler();

            // A null or non-FMC group clears _group, which makes UpdateBoxGateZone return early;
            // _boxGate keeps its old reference but is no longer subscribed.
            if (group == null || group.GroupTechnology.Value != Technology.FullMatrixCaptureUltrasound)
            {
                _group = null;
                return;
            }

            _group = group;
            _boxGate = _group.FormationSettings.TotalFocusingMethod.Value.GateA;
            _boxGate.Changed += OnBoxGateChanged;

            // A newly selected group gets its zone pushed at once when updates are enabled,
            // without waiting for a gate change.
            if (_updateZoneOnGateChanges)
                UpdateBoxGateZone();
        }

        private void RemoveEventHandler()
        {
            if (_boxGate != null)
                _boxGate.Changed -= OnBoxGateChanged;
        }

        public void SetUpdateZoneOnGateChanges(bool updateZoneOnGateChanges)
        {
            // Repeating the current setting does nothing, so enabling twice pushes the zone only
            // once; disabling leaves the last pushed zone in the pipeline.
            if (_updateZoneOnGateChanges == updateZoneOnGateChanges)
                return;

            _updateZoneOnGateChanges = updateZoneOnGateChanges;
            if (updateZoneOnGateChanges)
                UpdateBoxGateZone();
        }

        private void OnBoxGateChanged()
        {
            if (!_updateZoneOnGateChanges)
                return;

            // Unlike the enable path in SetUpdateZoneOnGateChanges, a gate change also triggers a
            // replay so the new zone is applied to the current data.
            UpdateBoxGateZone();
            _playbackCommandManager?.PlayAtCurrentDataCursor();
        }

        private void UpdateBoxGateZone()
        {
            if (_group == null)
                return;

            var boxGateZoneParam = GetBoxGateZoneParams(_boxGate);

            // Not null since the constructor_pipelineConfigurator is not null
            _pipelineConfigurator.BoxGateData[5u, _group.ID].SetGateZone(boxGateZoneParam);

            // The 20u entry is optional and is checked first, while the 5u entry is indexed
            // directly and must already exist for the group.
            if (_pipelineConfigurator.BoxGateData.ContainsKey(20u, _group.ID))
                _pipelineConfigurator.BoxGateData[20u, _group.ID].SetGateZone(boxGateZoneParam);
        }

        private static IndexDepthZoneParameters GetBoxGateZoneParams(IBoxGate boxGate)
        {
            boxGate.ThrowIfNull("boxGate");

            // The values are read once into a new IndexDepthZoneParameters, so the pipeline gets a
            // snapshot rather than a live link to the gate.
            var indexStart = boxGate.IndexStart;
            var indexEnd = boxGate.IndexEnd;
            var depthStart = boxGate.DepthStart;
            var depthEnd = boxGate.DepthEnd;
            var threshold = boxGate.Threshold;

            var boxZone = new IndexDepthZoneParameters(indexStart, indexEnd, depthStart, depthEnd, threshold);
            return boxZone;
        }
    }
}
