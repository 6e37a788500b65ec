using BaseUtil.Net.Value;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Specimen
{
    /// <summary>
    /// Notes     : The Velocity coming from the specimen can be different than the velocity used in the inspection:
    ///     * Only for LongitudinalWave.
    ///     * If the user uses a velocity which is not the center element velocity.
    /// </summary>
    public interface IVelocity
    {
        /// <summary>
        /// Reset all the value.
        /// </summary>
        void Reset();

        /// <summary>
        /// Velocity depends of the WaveType.
        /// </summary>
        IObservableValue<double> SourceMaterialVelocity { get; }

        /// <summary>
        /// True when the velocity no longer comes from the material.
        /// </summary>
        IObservableValue<bool> IsCustomVelocity { get; }

        /// <summary>
        /// Velocity offset depends of the offset parameter defined by user.
        /// </summary>
        IBoundedValue<double> Offset { get; }

        /// <summary>
        /// Velocity is the final value (Offset + Velocity).
        /// </summary>
        IBoundedValue<double> TotalVelocity { get; }

        /// <summary>
        /// Velocity depends of the WaveType.
        /// </summary>
        IObservableValue<WaveType> WaveType { get; }
    }
}
