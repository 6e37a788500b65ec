/*
 * Replays recorded data in three ways: everything, a scan/index box for one group, or one position
 * across several model groups. Box and position replays report missing data through the given
 * INoDataReporter. Full and box replays return a cancellable, waitable command, while a position
 * replay returns a bool.
 */
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Playback
{
    public interface IDataPlayback: IDisposable
    {
        IPlaybackCommand ReplayAll();
        IPlaybackCommand ReplayBoxForCurrentGroup(double scanStart, double scanEnd, double indexStart, double indexEnd,
            uint groupId, INoDataReporter noDataReporter);
        bool ReplayAtPosition(double scanPosition, double indexPosition, INoDataReporter noDataReporter, IEnumerable<uint> modelGroupIds);
        double GetScanOffsetOfLastCycle();
        void UpdateGpuConfiguration();
    }
}
