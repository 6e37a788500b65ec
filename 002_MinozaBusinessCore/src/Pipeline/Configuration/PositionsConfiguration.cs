/*
 * Holds probe placement data for a phased array configuration: wedge delay, skew angle, velocities
 * and per-beam configurations keyed by uint. Only WedgeFrontFaceOffset can be reassigned after
 * construction, and it starts as a default Point.
 */
using System.Collections.Generic;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.Volumetry;

namespace Minoza.BusinessCore.Pipeline.Configuration
{
    internal class PositionsConfiguration
    {
        public PositionsConfiguration(double wedgeDelay, double skewAngle, Velocities velocities,
            IReadOnlyDictionary<uint, BeamConfiguration> beams)
        {
            SkewAngle = skewAngle;
            WedgeDelay = wedgeDelay;
            Velocities = velocities;
            Beams = beams;
            WedgeFrontFaceOffset = new Point();
        }

        public double WedgeDelay { get; }

        public Point WedgeFrontFaceOffset { get; set; }

        public double SkewAngle { get; }

        public Velocities Velocities { get; }

        public IReadOnlyDictionary<uint, BeamConfiguration> Beams { get; }
    }
}
