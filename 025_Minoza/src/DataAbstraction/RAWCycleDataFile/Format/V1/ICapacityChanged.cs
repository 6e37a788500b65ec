/*
 * Callback contract that receives a suggested minimum and maximum position when capacity changes.
 */
using Minoza.DataComponent;

namespace Minoza.DataAbstraction.RAWCycleDataFile.Format.V1
{
    internal interface ICapacityChanged
    {
        void Capacitychanged(IPosition suggestedMin, IPosition suggestedMax);
    }

}
