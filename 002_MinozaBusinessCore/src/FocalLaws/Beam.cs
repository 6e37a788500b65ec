/*
 * One focal-law beam: its refracted and skew angles plus the line segments of its path, kept as
 * passed and never changed afterwards.
 */
using System.Collections.Generic;
using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Represents the beam corresponding to a focal law
    /// </summary>
    public class Beam
    {
        public Beam(double refractedAngle, double skewAngle, IReadOnlyList<LineSegment> legs)
        {
            // A null leg list is rejected; an empty list is accepted.
            if (legs == null)
            {
                throw new System.NullReferenceException("Leg collection is null.");
            }

            RefractedAngle = refractedAngle;
            SkewAngle = skewAngle;
            Legs = legs;
        }

        public double RefractedAngle { get; }

        public double SkewAngle { get; }

        public IReadOnlyList<LineSegment> Legs { get; }
    }
}
