/*
 * Offline or online state of a data component, as reported by IDataComponent.Status.
 */
namespace Minoza.DataComponent
{
   public enum DataComponentStatus
   {
      Offline,
      Online,
   }
}
