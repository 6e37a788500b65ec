/*
 * A sizing curve anchored at a default point of (0, 0) that also keeps a float gain map with one
 * sample per index. The map is recomputed by linear interpolation over the curve's points whenever
 * the curve changes. UpdateParameters reallocates the map and recomputes it. No change is raised
 * during construction, so the map holds zeros until the first change.
 */
using System;

namespace Minoza.BusinessCore.Calibration
{
    public class TcgSizingCurve : SizingCurve
    {
        private float[] _gainMap;
        private double _distanceBetweenPoints;

        public float[] GainMap => _gainMap;

        public TcgSizingCurve(int pointQuantity, double distanceBetweenPoints): base(0.0, 0.0)
        {
            _distanceBetweenPoints = distanceBetweenPoints;
            ResetGainMap(pointQuantity);
        }

        public void UpdateParameters(int pointQuantity, double distanceBetweenPoints)
        {
            _distanceBetweenPoints = distanceBetweenPoints;
            ResetGainMap(pointQuantity);
            OnCurveChanged();
        }

        protected override void OnCurveChanged()
        {
            // Sample i of the map sits at position i times _distanceBetweenPoints. For example,
            // with a spacing of 1e-7, sample 3 is read from the curve at 3e-7.
            PointsArrayInterpolation.ApplyLinearInterpolation(
                _gainMap,
                Points.Count,
                0.0f,
                index => Points[index].Position,
                index => (float)Points[index].Value,
                index => index * _distanceBetweenPoints);
        }

        private void ResetGainMap(int pointQuantity)
        {
            // A negative count is clamped to zero and gives an empty map.
            var safePointQuantity = Math.Max(0, pointQuantity);
            _gainMap = new float[safePointQuantity];
        }
    }
}
