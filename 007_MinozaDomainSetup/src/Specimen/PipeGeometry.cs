using System.Collections.Generic;

namespace Minoza.Domain.Setup.Specimen
{
    public class PipeGeometry
    {
        public Material material { get; set; }
        public double length { get; set; }
        public double outerRadius { get; set; }
        public double thickness { get; set; }
        public double? angularOpening { get; set; }
        public List<Surface> surfaces { get; set; }
    }
}
