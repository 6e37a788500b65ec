/*
 * States a cycle's data can be in, as read through ICycleData.Status.
 */
namespace Minoza.DataComponent
{
   public enum CycleDataStatus
   {
      NoData,
      OriginalData,
      MergedData,
      OutOfPatchData,
      OutsideTolerance
   }
}
