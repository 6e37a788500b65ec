using System;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model.Data;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Position;
using Minoza.Model.Reading.Accessor;
using Minoza.Model.UltrasoundTechnology;
using static BaseUtil.Net.Unit.UnitType;

namespace Minoza.Model.Playback;

/// <summary>
/// This class is a uploader component that will react to modification of cursors zone and will modify the C-scan data configuration of the pipeline in consequence.
/// </summary>
internal sealed class TfmZoneCursorUpdater : IDisposable
{
    private readonly IPlaybackCommandManager _playbackCommandManager;
    private readonly IBusinessPipelineConfigurator _pipelineConfigurator;

    private ZoneParams _zoneParams;
    private PositionObserver _positionObserver;
    private bool _updateZoneOnCursorChanges;
    private IInternalGroup _group;

    #region Setup/Teardown

    /// <summary>
    /// Clear observation, unregister from event
    /// </summary>
    public void Dispose()
    {
        _positionObserver?.Dispose();
    }

    public TfmZoneCursorUpdater(IPlaybackCommandManager playbackCommandManager, IBusinessPipelineConfigurator pipelineConfigurator)
    {
        playbackCommandManager.ThrowIfNull(nameof(playbackCommandManager));
        pipelineConfigurator.ThrowIfNull(nameof(pipelineConfigurator));

        _playbackCommandManager = playbackCommandManager;
        _pipelineConfigurator = pipelineConfigurator;
    }
    #endregion

    /// <summary>
    /// Set the current group and erase the old, also, start observing the new one, recalculate the Zone.
    /// </summary>
    public void SetCurrentGroup(IInternalGroup group, IPositionAccessorBuilder positionAccessorBuilder)
    {
        if (group == null)
        {
            return;
        }

        // Only total focusing (full matrix capture) groups are handled here; other groups are left to the scan/index zone
        // updater, and the previous group is kept.
        if (group.GroupTechnology.Value != Technology.FullMatrixCaptureUltrasound)
        {
            return;
        }

        positionAccessorBuilder.ThrowIfNull(nameof(positionAccessorBuilder));

        _group = group;

        // The previous observer is disposed first so cursor events from the old group stop
        // arriving.
        _positionObserver?.Dispose();
        _positionObserver = new PositionObserver(positionAccessorBuilder, Microsecond);
        _positionObserver.InitializeWithGroup(group, OnCursorsZoneChanged);

        // The zone is captured once per group; later cursor moves push this cached object rather
        // than reading positions again.
        _zoneParams = new ZoneParams(_positionObserver.FindPosition(AxisType.VolumetricIndex, PositionType.Measure),
                                     _positionObserver.FindPosition(AxisType.VolumetricIndex, PositionType.Reference),
                                     _positionObserver.FindPosition(AxisType.Ultrasound, PositionType.Measure),
                                     _positionObserver.FindPosition(AxisType.Ultrasound, PositionType.Reference));
        // Pushes the zone without replaying data, because only the group changed; it does nothing
        // unless updating on cursor changes is enabled.
        OnCursorsZoneChanged(false);
    }

    /// <summary>
    /// Sets to update zone, or not, the zone when cursors are moved.
    /// </summary>
    public void SetUpdateZoneOnCursorChanges(bool updateZoneOnCursorChanges)
    {
        // Setting the same value again returns early, so no redundant push reaches the pipeline.
        if (_updateZoneOnCursorChanges == updateZoneOnCursorChanges)
        {
            return;
        }

        _updateZoneOnCursorChanges = updateZoneOnCursorChanges;

        if (updateZoneOnCursorChanges)
        {
            UpdateCursorsZone(_zoneParams);
        }
    }

    private static IndexDepthZoneParameters ConvertCursorsZoneParams(ZoneParams cursorsZoneParams)
    {
        cursorsZoneParams.ThrowIfNull(nameof(cursorsZoneParams));

        // All four values are converted from meters to the unit of the index reference position,
        // which assumes all four share that unit.
        var converter = new UnitConverter<double>(Meter, cursorsZoneParams.IndexReferencePosition.Unit);

        return new IndexDepthZoneParameters( converter.Convert(cursorsZoneParams.IndexReferencePosition.Value), 
                                             converter.Convert(cursorsZoneParams.IndexMeasurePosition.Value), 
                                             converter.Convert(cursorsZoneParams.DepthReferencePosition.Value), 
                                             converter.Convert(cursorsZoneParams.DepthMeasurePosition.Value), 0);
    }

    private void UpdateCursorsZone(ZoneParams zoneParams)
    {
        if (_group == null)
        {
            return;
        }

        _pipelineConfigurator.GetSingleContextCScanDataConfigurator(_group.ID)?
                             .SetCursorsZone(ConvertCursorsZoneParams(zoneParams));
    }

    /// <summary>
    /// Cursor-move callbacks always replay at the current data cursor after the zone is pushed.
    /// </summary>
    private void OnCursorsZoneChanged(double position)
    {
        OnCursorsZoneChanged(true);
    }

    private void OnCursorsZoneChanged(bool playData)
    {
        if (!_updateZoneOnCursorChanges)
        {
            return;
        }

        UpdateCursorsZone(_zoneParams);
        if (playData)
        {
            _playbackCommandManager.PlayAtCurrentDataCursor();
        }
    }
}
