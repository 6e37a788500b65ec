/*
 * Connection state of an acquisition unit, as reported by IAcquisitionUnit.Status.
 */
namespace Minoza.DataComponent
{
   public enum AcquisitionUnitStatus
   {
      Unconnected,
      Connected,
      Error
   }
}
