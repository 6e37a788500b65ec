using System.Collections.Generic;
using Minoza.Domain.Setup.Enums;

namespace Minoza.Domain.Setup.Specimen
{
    public class WeldGeometry
    {
        public Material material { get; set; }
        public double weldAngle { get; set; }
        public BevelShape bevelShape { get; set; }
        public Symmetry symmetry { get; set; }
        public double heatAffectedZoneWidth { get; set; }
        public double offset { get; set; }
        public WeldSection upperCap { get; set; }
        public WeldSection lowerCap { get; set; }
        public List<AngularWeldSection> fills { get; set; }
        public AngularWeldSection hotPass { get; set; }
        public WeldSection land { get; set; }
        public AngularWeldSection root { get; set; }
    }
}
