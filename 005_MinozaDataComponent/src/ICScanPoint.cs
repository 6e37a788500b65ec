/*
 * Single C-scan point: its amplitude, its absolute and relative position, and its status.
 */
namespace Minoza.DataComponent
{
   public interface ICScanPoint : IUltrasoundData, IStatus
   {
      float Amplitude { get; }
      float AbsolutePosition { get; }
      float RelativePosition { get; }
   }
}
