/*
 * Holds one beam's delay, angles and leg segments, none of which can be reassigned after
 * construction, and gives a one-line summary for logging.
 */
using System.Collections.Generic;
using System.Linq;
using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore.Volumetry
{
    using FocalLaws;
    using System.Text;

    internal class BeamConfiguration
    {
        public double Delay { get; }
        public BeamAngles Angles { get; }
        public IReadOnlyList<LineSegment> Legs { get; }
        

        public BeamConfiguration(double delay, BeamAngles angles, IReadOnlyList<LineSegment> legs)
        {
            Delay = delay;
            Angles = angles;
            // The legs are cloned so that later changes to the caller's segments do not alter this
            // configuration; a null list throws from Select.
            Legs = legs.Select(item => item.Clone() as LineSegment).ToList();
        }
        
        public override string ToString()
        {
            var b = new StringBuilder();
            b.Append($"Delay: {Delay}; ");
            b.Append($"Angles: Refrac:{Angles.Refracted} Skew{Angles.Skew}; ");
            // The summary reports only the summed length of all legs, not each leg.
            var totLegLength = Legs.Sum(l => l.Length);
            b.Append($"Total leg length : {totLegLength}; ");
            return b.ToString();
        }
    }
}
