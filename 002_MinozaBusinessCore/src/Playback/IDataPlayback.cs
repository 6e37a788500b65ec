namespace Minoza.BusinessCore.Playback
{
    using System;
    using System.Collections.Generic;
    using Minoza.BusinessCore.Data;
    using Minoza.BusinessCore.Data.Process;


    /// <summary>
    /// Data playback interface to read what is in the data store.
    /// </summary>
    /// <remarks>Actual behavior is not affected by re-calibration, re-datum, temporary filter adjustment.</remarks>
    public interface IDataPlayback : IDisposable
    {
        /// <summary>
        /// Replays all data in the data store.
        /// </summary>
		/// <returns>an instance of <see cref="IPlaybackCommand"/> that could be aborted or waited. It must be disposed after use.</returns>
        IPlaybackCommand ReplayAll();

        /// <summary>
        /// Replays data of selected group inside delimited box for the current data index.
        /// </summary>
        /// <param name="scanStart">Beginning of box (taking scan and index offset into account).</param>
        /// <param name="scanEnd">End of box (taking scan and index offset into account).</param>
        /// <param name="indexStart">Beginning of box (taking scan and index offset into account).</param>
        /// <param name="indexEnd">End of box (taking scan and index offset into account).</param>
        /// <param name="groupId">Group id of the box.Range:[1-4] Group Id is not affected by the currently selected group.</param>
        /// <param name="noDataReporter">Interface to receive events indicating groups with data and those without.</param>
		/// <returns>an instance of <see cref="IPlaybackCommand"/> that could be aborted or waited. It must be disposed after use.</returns>
        IPlaybackCommand ReplayBoxForCurrentGroup(double scanStart, double scanEnd, double indexStart, double indexEnd, uint groupId, INoDataReporter noDataReporter);

        /// <summary>
        /// Replays all the records at the requested scan-index position, including receiving the record of contiguous tubes with the same scan-index position (see IndexRange in <see cref="IDataConfiguration"/>).
        /// </summary>
        /// <param name="scanPosition">Distance the scanner is from it's start in meters.</param>
        /// <param name="indexPosition">Distance the indexer is from it's start in meters.</param>
        /// <param name="noDataReporter">Interface to receive events indicating groups with data and those without.</param>
        /// <param name="modelGroupIds">All group ids from model. Group id not present in data will be considered as filtered.</param>
        /// <returns>true if there was data at the requested scan-index position, false otherwise</returns>
        bool ReplayAtPosition(double scanPosition, double indexPosition, INoDataReporter noDataReporter, IEnumerable<uint> modelGroupIds);

        /// <summary>
        /// Scan offset of the most recently stored cycle.
        /// </summary>
        double GetScanOffsetOfLastCycle();

        /// <summary>
        /// Applies the current GPU settings to playback output.
        /// </summary>
        void UpdateGpuConfiguration();
    }
}
