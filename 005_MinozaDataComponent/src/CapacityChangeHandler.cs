/*
 * Callback carrying the actual and maximum stream capacity plus a suggested minimum and maximum
 * position.
 */
namespace Minoza.DataComponent
{
   public delegate void CapacityChangeHandler ( long streamActualCapacity, long streamMaximumCapacity, IPosition suggestedMin, IPosition suggestedMax );
}
