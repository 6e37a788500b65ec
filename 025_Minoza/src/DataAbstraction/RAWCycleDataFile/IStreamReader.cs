/*
 * Read-side contract exposing the record count in the file, the current position index, and reads
 * at a given position.
 */
using Minoza.DataLayerToolbox.RAWCycleData.File;
using Minoza.DataComponent;

namespace Minoza.DataAbstraction.RAWCycleDataFile
{
    interface IStreamReader
    {
        long RawCycleCurrentCountInFile { get; }

        /// <summary>
        /// Hands back the record at that position through the out parameter, with a PositionStatus
        /// result.
        /// </summary>
        PositionStatus ReadAt(Position position, out RawCycleDataImpl rawCycleData);

        long CurrentPositionIndex { get; }

    }
}
