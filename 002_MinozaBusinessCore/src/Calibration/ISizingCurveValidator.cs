/*
 * Rules a sizing curve is checked against: the point count, the first point, and each pair of
 * adjacent points.
 */
namespace Minoza.BusinessCore.Calibration
{
    public interface ISizingCurveValidator
    {
        bool IsPointCountValid(int pointCount);

        bool IsFirstPointValid(double position, double value);

        bool AreAdjacentPointsValid(double point1Position, double point1Value, double point2Position, double point2Value);
    }
}
