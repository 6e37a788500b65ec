using BaseUtil.Net.Value;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// Editor over one sizing curve; disposable, so release it when editing ends.
    /// </summary>
    public interface ITimeCorrectedGainCurveEditor : System.IDisposable
    {
        IReadOnlySizingCurve Curve { get; }
        IBoundedValue<double> CurrentPointPosition { get; }
        IBoundedValue<double> CurrentPointGain { get; }

        void SelectPoint(IReadOnlySizingPoint point);
        /// <summary>
        /// Returns the point that was added, built from the given time and gain.
        /// </summary>
        IReadOnlySizingPoint AddPoint(double time, double gain);
        /// <summary>
        /// Check that point can be added when no point are selected.
        /// </summary>
        bool CanAddPoint();
        bool RemovePoint(IReadOnlySizingPoint point);
    }
}
