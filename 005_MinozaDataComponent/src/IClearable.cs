/*
 * Single operation that clears held data; IPipeline includes it.
 */
namespace Minoza.DataComponent
{
   public interface IClearable
   {
      void ClearData ();
   }
}
