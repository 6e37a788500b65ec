using System.Collections.Generic;

namespace Minoza.Domain.Setup.Wedge
{
    public class AngleBeamWedge
    {
        public double width { get; set; }
        public double height { get; set; }
        public double length { get; set; }
        public double longitudinalVelocity { get; set; }
        public double pocketDepth { get; set; }
        public List<MountingLocation> mountingLocations { get; set; }
    }
}
