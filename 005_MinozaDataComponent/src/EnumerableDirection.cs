/*
 * Forward or reverse order for enumerating a sequence.
 */
namespace Minoza.DataComponent
{
   public enum EnumerableDirection
   {
      ForwardEnumerable,
      ReverseEnumerable
   }
}
