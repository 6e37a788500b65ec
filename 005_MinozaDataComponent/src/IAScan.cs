/*
 * One A-scan's samples, read by index as an amplitude, an absolute position or a relative
 * position. Axes describe each range, and a point count sits within a point capacity.
 */
namespace Minoza.DataComponent
{
   public interface IAScan : IUltrasoundData, IAScanFastCopiable, IStatus
   {
      bool IsTfm { get; }
      int PointCount { get; }
      int PointCapacity { get; }

      float AmplitudeAt ( int index );
      float AbsolutePositionAt ( int index );
      float RelativePositionAt ( int index );

      IAxis AmplitudeAxis { get; }
      IAxis AbsoluteTimeAxis { get; }
      IAxis RelativeTimeAxis { get; }
   }
}
