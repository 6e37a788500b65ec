using System;
using System.ComponentModel;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model.Data;
using Minoza.Model.Position;
using Minoza.Model.Reading.Accessor;
using Minoza.Model.Specimen;

namespace Minoza.Model.Playback;

/// <summary>
/// This class is a uploader component that will react to modification of thickness and will replay the data at the current data cursor in consequence.
/// </summary>
internal sealed class ReadingUpdater : IDisposable
{
    private readonly IReadOnlyStateMachine _stateMachine;
    private readonly ISpecimen _specimen;
    private readonly IPlaybackCommandManager _playback;

    /// <summary>
    /// Register to thickness change.
    /// </summary>
    public ReadingUpdater(IReadOnlyStateMachine stateMachine, ISpecimen specimen, IPlaybackCommandManager playback)
    {
        stateMachine.ThrowIfNull();
        specimen.ThrowIfNull();
        playback.ThrowIfNull();

        _stateMachine = stateMachine;
        _specimen = specimen;
        _playback = playback;

        // Both plate and pipe thickness are watched, because either may be the active specimen
        // shape; Dispose must remove both handlers.
        _specimen.Plate.Thickness.PropertyChanged += Thickness_PropertyChanged;
        _specimen.Pipe.Thickness.PropertyChanged += Thickness_PropertyChanged;
    }

    #region Setup/Teardown

    /// <summary>
    /// Unregister from thickness change event.
    /// </summary>
    public void Dispose()
    {
        _specimen.Plate.Thickness.PropertyChanged -= Thickness_PropertyChanged;
        _specimen.Pipe.Thickness.PropertyChanged -= Thickness_PropertyChanged;
    }
    #endregion

    private void Thickness_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        RefreshReadingsWhenThicknessChange();
    }

    private void RefreshReadingsWhenThicknessChange()
    {
        // Outside LiveOrPlayback there is no data to replay, so thickness changes are ignored.
        if (_stateMachine.CurrentState != State.Analysis)
        {
            return;
        }

        // Replays only the current data cursor so readings that depend on thickness are
        // recomputed.
        _playback.PlayAtCurrentDataCursor();
    }
}
