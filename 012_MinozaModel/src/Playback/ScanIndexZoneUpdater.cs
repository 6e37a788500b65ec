using System;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model.Data;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Position;
using Minoza.Model.Reading.Accessor;
using Minoza.Model.UltrasoundTechnology;
using static System.Math;

namespace Minoza.Model.Playback;

/// <summary>
/// This class is a uploader component that will react to modification of cursors zone and will modify the C-scan data configuration of the pipeline in consequence.
/// </summary>
internal sealed class ScanIndexZoneUpdater : IDisposable
{
    private readonly IPlaybackCommandManager _playbackCommandManager;
    private readonly IBusinessPipelineConfigurator _pipelineConfigurator;

    private ScanIndexZoneParams _scanIndexZoneParams;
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

    public ScanIndexZoneUpdater(IPlaybackCommandManager playbackCommandManager, IBusinessPipelineConfigurator pipelineConfigurator)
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

        // Total focusing groups are handled by the TFM zone updater, so this updater only takes the
        // other technologies and keeps the previous group unchanged.
        if (group.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound)
        {
            return;
        }

        positionAccessorBuilder.ThrowIfNull(nameof(positionAccessorBuilder));

        _group = group;

        // The old observer is disposed before replacing it so cursor moves on the previous group
        // stop calling OnCursorsZoneChanged.
        _positionObserver?.Dispose();
        _positionObserver = new PositionObserver(positionAccessorBuilder, UnitType.Microsecond);
        _positionObserver.InitializeWithGroup(group, OnCursorsZoneChanged);
        // Only the cached params are refreshed here; the pipeline zone is pushed later, when
        // updating on cursor changes is enabled.
        _scanIndexZoneParams = GetNewScanIndexZoneParams();
    }

    /// <summary>
    /// Sets to update zone, or not, the zone when cursors are moved.
    /// </summary>
    public void SetUpdateZoneOnCursorChanges(bool updateZoneOnCursorChanges)
    {
        _updateZoneOnCursorChanges = updateZoneOnCursorChanges;

        // A null or empty cached zone skips the push, so enabling the flag before any group is set
        // does nothing.
        if (!updateZoneOnCursorChanges || IsScanIndexZoneEmpty())
        {
            return;
        }
        UpdateCursorsZone();
    }

    private bool IsScanIndexZoneEmpty()
    {
        return _scanIndexZoneParams?.IsEmpty() ?? true;
    }

    private ScanIndexZoneParams GetNewScanIndexZoneParams()
    {
        return new ScanIndexZoneParams(_positionObserver.FindPosition(AxisType.Scan, PositionType.Measure), 
                                        _positionObserver.FindPosition(AxisType.Scan, PositionType.Reference),
                                        _positionObserver.FindPosition(AxisType.Index, PositionType.Measure),
                                        _positionObserver.FindPosition(AxisType.Index, PositionType.Reference));
    }

    /// <summary>
    /// The moved position is ignored; all four cursors are read again so the zone always matches
    /// the current cursor set.
    /// </summary>
    private void OnCursorsZoneChanged(double position)
    {
        if (!_updateZoneOnCursorChanges)
        {
            return;
        }

        UpdateCursorsZone();
        // Replays with minimum thickness readings after the zone is pushed, so the readings
        // reflect the new zone.
        _playbackCommandManager.PlayAllWithMinimumThicknessReadings();
    }

    private void UpdateCursorsZone()
    {
        if (_group == null)
        {
            return;
        }

        // Params are refreshed before converting, so the pushed zone uses the latest cursor
        // positions and not those cached at group selection.
        _scanIndexZoneParams = GetNewScanIndexZoneParams();
        _pipelineConfigurator.GetSingleContextCScanDataConfigurator(_group.ID)?
                                .SetCursorZone(ConvertCursorsZoneParams(_scanIndexZoneParams));
    }

    private static ScanIndexZoneParameters ConvertCursorsZoneParams(ScanIndexZoneParams indexZoneParams)
    {
        indexZoneParams.ThrowIfNull(nameof(indexZoneParams));

        // Reference and measure cursors can be in either order; min and max make the bounds
        // ordered, for example reference 40 and measure 10 give scan 10 to 40.
        var minScan = Min(indexZoneParams.ScanReferencePosition.Value, indexZoneParams.ScanMeasurePosition.Value);
        var maxScan = Max(indexZoneParams.ScanReferencePosition.Value, indexZoneParams.ScanMeasurePosition.Value);
        var minIndex = Min(indexZoneParams.IndexReferencePosition.Value, indexZoneParams.IndexMeasurePosition.Value);
        var maxIndex = Max(indexZoneParams.IndexReferencePosition.Value, indexZoneParams.IndexMeasurePosition.Value);

        return new ScanIndexZoneParameters(minScan, maxScan, minIndex, maxIndex);
    }
}
