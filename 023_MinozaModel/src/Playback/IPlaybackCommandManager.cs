/*
 * Declares the commands that replay acquired data. They cover full replays with several processing
 * variants, replays at the current data cursor or for one group, and replays between cursors.
 * Callers also call its notification methods when C-scan sources, merged B-scan parameters, total
 * focusing gates or the current context change.
 */
namespace Minoza.Model.Playback
{
    public interface IPlaybackCommandManager
    {
        bool Cancel();

        void PlayAll();
        void PlayAllWithTransitionAcquisitionToAnalysis();
        void PlayAllCscanForOneGroup(int groupId);
        void PlayAllWithSoftProcessingNoDisplay();

        void PlayAtCurrentDataCursor();
        /// <summary>
        /// The group id is a uint here, while PlayAllCscanForOneGroup and the notification methods
        /// take an int.
        /// </summary>
        void PlayAtCurrentDataCursorForOneGroup(uint groupId);
        void PlayAtIfGateSynchronized();

        void PlayAtIfHasBeamScanOffset();
        void PlayAllWithCScanSoftProcessing(bool forceAscanPlayback, ushort? gateId = null);
        void PlayAllWithMinimumThicknessReadings();

        void PlayLastCycle();

        void MoveDataCursorToCurrentGroupPosition();

        void DisableCursorChangesEvent();
        void EnableCursorChangesEvent();
        void PlayCurrentGroupBetweenCursors();

        void OnCScanDataSourceChanged(int groupId);

        void OnMergedBscanParametersChanged(int groupId);

        void OnTfmGateParametersChanged(int groupId, bool replayTopGateData, bool replaySideGateData);
        void OnCurrentContextChanged(int groupId, uint contextId);

        bool IsPlayAllNeeded();
    }
}
