/*
 * One volumetric leg: a VolumePosition accessor together with its refracted and skew angles.
 */
using Minoza.Model.Data;

namespace Minoza.BusinessCore.Data
{
    public interface IAScanLeg : IPositionAccessor<VolumePosition>
    {
        double RefractedAngle { get; }
        double SkewAngle { get; }
    }
}
