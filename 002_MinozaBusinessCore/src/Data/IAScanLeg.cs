using Minoza.Model.Data;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// An ascan leg information
    /// </summary>
    public interface IAScanLeg : IPositionAccessor<VolumePosition>
    {
        /// <summary>
        /// Refracted angle in rad
        /// </summary>
        double RefractedAngle { get; }

        /// <summary>
        /// Skew angle the skew angle in rad
        /// </summary>
        double SkewAngle { get; }
    }
}
