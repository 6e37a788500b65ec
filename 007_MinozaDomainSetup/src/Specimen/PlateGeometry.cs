using System.Collections.Generic;

namespace Minoza.Domain.Setup.Specimen
{
    public class PlateGeometry
    {
        public Material material { get; set; }
        public double width { get; set; }
        public double length { get; set; }
        public double thickness { get; set; }
        public List<Surface> surfaces { get; set; }
    }
}
