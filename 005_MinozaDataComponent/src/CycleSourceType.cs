/*
 * Whether a cycle came from live acquisition or from a file, or is unknown; read through
 * ICycleData.CycleSource.
 */
namespace Minoza.DataComponent
{
   public enum CycleSourceType
   {
      Unknown,
      Acquisition,
      FromFile
   }

}
