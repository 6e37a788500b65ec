/*
 * Extends the data area with playback creation, a playback-availability flag, and notifications
 * when the patch is resized to fit capacity or the disk-space status changes.
 */
using System;

using BaseUtil.Net.Value;

using Minoza.BusinessCore.Playback;
using Minoza.Model;

namespace Minoza.BusinessCore
{
    public interface IDataAreaWithPlayback : IDataArea
    {
        event EventHandler<PatchResizedEventArgs> PatchResizedToFitCapacity;
        event Action<HardDiskSpaceStatus> HardDiskSpaceStatusChanged;

        IObservableValue<bool> CanPlayback { get; }
        /// <summary>
        /// The GPU clear configuration is optional and is null when the caller leaves it out.
        /// </summary>
        IDataPlayback CreatePlayback(IReadOnlyPlaybackFilters playbackFilters, IGpuClearConfiguration gpuClearConfiguration = null);

        /// <summary>
        /// Set Patch to default without changing resolution
        /// </summary>
        void ResetToDefaultScanEnd();
    }
}
