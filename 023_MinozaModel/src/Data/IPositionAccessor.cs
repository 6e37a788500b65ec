/*
 * Accessor over value-type positions, covariant in T, giving the start, the end, a point count and
 * points by index.
 */
namespace Minoza.Model.Data
{
    public interface IPositionAccessor<out T> where T : struct
    {
        T Start { get; }
        T End { get; }

        int PositionCount { get; }

        T GetPointPosition(int pointIndex);
    }
}
