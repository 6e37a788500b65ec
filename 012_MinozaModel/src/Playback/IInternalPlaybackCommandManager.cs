/*
 * Internal contract of the playback command manager: it joins the public playback commands,
 * debug-menu playback commands, disposal and no-data reporting, and adds the hooks the model uses
 * to wire it to data cursors, axis position accessors, the current group, the state machine,
 * pipeline configurator and inspection.
 */
using System;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Playback
{
    internal interface IInternalPlaybackCommandManager : IPlaybackCommandManager, IDebugMenuPlaybackCommand, IDisposable, Minoza.BusinessCore.Playback.INoDataReporter
    {
        event PlaybackTrackerEventHandler PlayBackTracker;

        /// <summary>
        /// Write-only predicate handed in from outside that decides whether playback may run.
        /// </summary>
        Func<bool> CanPlayBack { set; }

        void InitializeDataCursors(INumericProperty<double> scanDataCursor, INumericProperty<double> indexDataCursor, INumericProperty<double> volumetricIndexCursor);

        void InitializeScanIndexPositionAccessor(Minoza.Model.Position.IPositionPairWithDelta scanAxisPositionAccessor, Minoza.Model.Position.IPositionPairWithDelta indexAxisPositionAccessor);

        void SetCurrentGroup(Minoza.Model.UltrasoundTechnology.IInternalGroup group);

        void Initialize(Minoza.Model.IInternalStateMachine stateMachine, Minoza.Model.Layout.Configuration.IBusinessPipelineConfigurator businessPipelineConfigurator, Minoza.Model.Inspection.IInternalInspection inspection);
    }
}
