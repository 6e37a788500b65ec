/*
 * Typed clone contract, implemented by the GPU buffer descriptors.
 */
namespace Minoza.DataComponent
{
   public interface ICloneable<T>
   {
      T Clone ();
   }
}
