/*
 * Rules for TFM TCG curves, used by SizingCurve.ApplySetup: a curve must have 1 to 32 points, its
 * first point can be anything, and each position must be greater than the one before it.
 */
using Minoza.BusinessCore.Setup;

namespace Minoza.BusinessCore.Calibration
{
    public sealed class TfmTcgCurveValidator : ISizingCurveValidator
    {
        public const int MaximumPointQuantity = 32;

        public bool IsPointCountValid(int pointCount)
        {
            return pointCount >= 1 && pointCount <= MaximumPointQuantity;
        }

        public bool IsFirstPointValid(double position, double value)
        {
            return true;
        }

        public bool AreAdjacentPointsValid(double point1Position, double point1Value, double point2Position, double point2Value)
        {
            // The comparison is strict, so equal positions fail. Values are not checked.
            return point1Position < point2Position;
        }
    }

}
