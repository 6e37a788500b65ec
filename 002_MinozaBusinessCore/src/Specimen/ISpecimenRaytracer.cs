using System.Collections.Generic;
using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore.Specimen
{
    /// <summary>
    /// Traces the leg of a beam from the entry point, bouncing on the part walls.
    /// </summary>
    public interface ISpecimenRaytracer
    {
        /// <summary>
        /// Calculate the beam legs.
        /// </summary>
        /// <param name="entryPoint">Entry Point in 3d.</param>
        /// <param name="beamSkewAngleInRadians">Beam skew angle in radians.</param>
        /// <param name="refractionAngleInRadians">Refraction angle in radians.</param>
        /// <param name="totalSegmentHalfPathLengthInMeter">The maximum half-path the leg should reach.</param>
        /// <param name="minimumSegmentQuantity">Total number of segment should reach.</param>
        IReadOnlyList<LineSegment> CalculateBeamLegs(
            Point entryPoint, 
            double beamSkewAngleInRadians, 
            double refractionAngleInRadians, 
            double totalSegmentHalfPathLengthInMeter, 
            uint minimumSegmentQuantity);
    }
}
