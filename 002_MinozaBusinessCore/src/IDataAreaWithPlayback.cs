using System;

using BaseUtil.Net.Value;

using Minoza.BusinessCore.Playback;
using Minoza.BusinessCore.Specimen;

using Minoza.Model;
using Minoza.Model.Inspection;


namespace Minoza.BusinessCore
{
    /// <summary>
    /// Abstraction of core data area with playback capabilities.
    /// </summary>
    /// <remarks>
    /// The data area represents the domain in which acquired data can be stored onto.
    /// It is constructed as hi-way junction of low-way (<see cref="IReadOnlyDiscreteAxis"/>).
    /// It allows to do some axis merging depending of the formation requirements.
    /// </remarks>
    public interface IDataAreaWithPlayback : IDataArea
    {
        /// <summary>
        /// Notifies that the scan or index resolution has been impacted during fitting to device capacity.
        /// </summary>
        event EventHandler<PatchResizedEventArgs> PatchResizedToFitCapacity;

        /// <summary>
        /// Notifies that the remaining hard disk space directly influences on data area.
        /// </summary>
        event Action<HardDiskSpaceStatus> HardDiskSpaceStatusChanged;

        /// <summary>
        /// Notify that the first beam to zero index position offset has been activated.
        /// </summary>
        event Action FirstBeamToZeroOffsetActiveChanged;

        /// <summary>
        /// Indicates that the <see cref="IDataArea"/> has data and so can be played back.
        /// </summary>
        /// <remarks>
        /// The data area as a concept basically can always exist even if it is empty.
        /// It is a matter of playback to know if it can be walked through.
        /// </remarks>
        IObservableValue<bool> CanPlayback { get; }

        /// <summary>
        /// The acquired data internal representation
        /// </summary>
        DataArea.IPatch Patch { get; }

        /// <summary>
        /// Create the playback associated to the <see cref="IDataArea"/>.
        /// </summary>
        /// <param name="playbackFilters">Filters for the <see cref="IDataPlayback"/>.</param>
        /// <param name="gpuClearConfiguration">Optional information for gpu clear transformation</param>
        /// <returns>The playback.</returns>
        IDataPlayback CreatePlayback(IReadOnlyPlaybackFilters playbackFilters, IGpuClearConfiguration gpuClearConfiguration = null);

        /// <summary>
        /// Resets the scan end to its default value.
        /// </summary>
        void ResetToDefaultScanEnd();

        /// <summary>
        /// Configuration of the data area based on specimen and inspection information.
        /// </summary>
        /// <param name="specimen">Specimen used for configuration.</param>
        /// <param name="type">Inspection type used for configuration.</param>
        void SetPatchDefaultValues(ISpecimen specimen, InspectionType type);

        /// <summary>
        /// Gets the patch start/end values in mm.
        /// </summary>
        /// <returns>A tuple containing the patch start/end values in mm</returns>
        (double ScanStart, double ScanEnd, double IndexStart, double IndexEnd) GetPatchLimitsInMillimeter();
    }
}
