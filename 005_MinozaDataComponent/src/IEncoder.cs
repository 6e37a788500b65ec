/*
 * A single encoder reading, given as an integer position.
 */
namespace Minoza.DataComponent
{
   public interface IEncoder : IUltrasoundData
   {
      int Position { get; }
   }
}
