namespace Minoza.BusinessCore.Data {
    /// <summary>
    /// An interface for accessing position information
    /// </summary>
    public interface IPositionAccessor<out T> where T : struct {
        /// <summary>
        /// Gets the start position of the positionings range.
        /// </summary>
        T Start { get; }
        /// <summary>
        /// Gets the end position of this positioning range
        /// </summary>
        T End { get; }
        /// <summary>
        /// Gets the position count
        /// </summary>
        int PositionCount { get; }
        /// <summary>
        /// Gets the point position at the provided location
        /// </summary>
        T GetPointPosition(int pointIndex);
    }
    /// <summary>
    /// Defines a position with angle correction
    /// </summary>
    public struct AngleCorrectedPosition {
        /// <summary>
        /// Depth and Surface are plain mutable fields; the struct is copied by value, so changing a
        /// returned position never alters the accessor's data.
        /// </summary>
        public float Depth;
        public float Surface;
    }
}
