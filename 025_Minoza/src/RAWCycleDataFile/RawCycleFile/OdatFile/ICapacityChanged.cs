/*
 * Declares a callback that receives suggested minimum and maximum positions when capacity changes.
 */
namespace Minoza.RAWCycleDataFile.RawCycleFile.OdatFile;

using DataComponent;

internal interface ICapacityChanged
{
    void Capacitychanged(IPosition suggestedMin, IPosition suggestedMax);
}
