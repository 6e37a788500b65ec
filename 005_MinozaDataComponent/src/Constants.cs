/*
 * Shared constant: the largest ulong value marks a cycle compatibility identifier as invalid.
 */
namespace Minoza.DataComponent
{
   public static class Constants
   {
      public const ulong InvalidCycleCompatibilityId = ulong.MaxValue;
   }
}
