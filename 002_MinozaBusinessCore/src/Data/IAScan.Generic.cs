namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Represents a ascan points
    /// </summary>
    /// <typeparam name="TPosition">Position type</typeparam>
    public interface IAScan<out TPosition> : IUltrasoundData where TPosition : struct
    {
        /// <summary>
        /// Number of points in the ascan
        /// </summary>
        int PointCount { get; }
        
        /// <summary>
        /// Returns the amplitude if the cscan amplitude is above the maximum
        /// </summary>
        bool IsSaturated { get; }

        /// <summary>
        /// Returns true if a cscan error status says the transducer failed to find any echos in the gate
        /// </summary>
        bool IsMissed { get; }

        /// <summary>
        /// Return true if the point, even if it has a position, doesn't contain any data because the of an invalid position
        /// </summary>
        bool IsNoData { get; }

        /// <summary>
        /// Gets the normalized amplitude from a given index
        /// </summary>
        float AmplitudeAt( int index );

        /// <summary>
        /// Gets the position from a given index
        /// </summary>
        TPosition PositionAt( int index );
    }
}
