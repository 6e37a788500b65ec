/*
 * Callback contract through which a moved sizing point is reported, passed as its editor so the
 * receiver gets the point's editing interface.
 */
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration.Dac
{
    public interface IPointMovedReporter
    {
        void OnPositionChanged(ISizingPointEditor movedPoint);
    }
}
