/*
 * Declares writing one raw cycle, with a bool reporting the result.
 */
using Minoza.DataComponent.RawData;

namespace Minoza.RAWCycleDataFile.InternalInterface;

internal interface IHistoricalStreamWriter
{
    bool Write(IRawCycleData rawCycleData);
}
