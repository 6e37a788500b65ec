namespace Minoza.Model.Tool
{
    /// <summary>
    /// Describes components that know how to convert time interval and time position into distance and length.
    /// </summary>
    public interface IPositionConverter
    {
        /// <summary>
        /// Sets the current probe angle.
        /// </summary>
        /// <param name="angle">Probe angle.</param>
        void SetAngle(double angle);

        /// <summary>
        /// Converts a time interval to a length/distance value, in the current unit, for a probe angle.
        /// </summary>
        /// <param name="timeIntervalInSecond">Time interval in seconds.</param>
        /// <returns>
        /// The converted value in the current <see cref="Minoza.Model.UnitType"/>.
        /// </returns>
        float TimeIntervalToLength(float timeIntervalInSecond);

        /// <summary>
        /// Converts a time position to a length/distance value, in the current
        /// global <see cref="Minoza.Model.UnitType"/>.
        /// </summary>
        /// <param name="timePositionInSecond">The time position, in seconds.</param>
        /// <param name="contextId">The context where the conversion takes place.</param>
        /// <returns>The converted value in the current unit is returned.</returns>
        float TimePositionToDistance(float timePositionInSecond, int contextId);
    }
}
