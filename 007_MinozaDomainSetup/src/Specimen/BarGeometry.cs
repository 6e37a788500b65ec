using System.Collections.Generic;

namespace Minoza.Domain.Setup.Specimen
{
    public class BarGeometry
    {
        public Material material { get; set; }
        public double length { get; set; }
        public double diameter { get; set; }
        public List<Surface> surfaces { get; set; }
    }
}
