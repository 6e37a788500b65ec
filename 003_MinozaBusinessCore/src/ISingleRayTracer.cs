namespace Minoza.BusinessCore
{
    using FoundationCLI.Geometry3D;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a single context ray tracing manipulator.
    /// </summary>
    public interface ISingleRayTracer
    {
        /// <summary>
        /// Gets ray segments with given leg count.
        /// </summary>
        /// <param name="legCount">Leg count of ray</param>
        /// <returns>Collection of LineSegment and with total path equal to leg count.</returns>
        IEnumerable<LineSegment> GetSegments(int legCount);
    }
}
