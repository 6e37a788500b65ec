namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Interface representing a recorded set of ultrasound data, describing the effect of a wave through a material.
    /// The amplitudes axis is the value of the front surface reflections as a function of time.
    /// </summary>
    /// <typeparam name="TPosition">Type of position (e.g. <see cref="BaseUtil.Net.Data.IAxis1"/>, <see cref="BaseUtil.Net.Data.IAxis2"/></typeparam>
    public interface IAScan<out TPosition> : IUltrasoundData
        where TPosition : struct
    {
        /// <summary>
        /// Index range for AmplitudeAt and PositionAt is 0 to PointCount - 1.
        /// </summary>
        int PointCount { get; }
        bool IsSaturated { get; }
        /// <summary>
        /// Saturated, missed and no-data are status flags separate from the samples.
        /// </summary>
        bool IsMissed { get; }
        bool IsNoData { get; }
        float AmplitudeAt(int index);
        TPosition PositionAt(int index);
    }
}
