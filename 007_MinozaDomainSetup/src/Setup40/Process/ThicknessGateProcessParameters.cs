using System.Collections.Generic;
using GateSelection = Minoza.Domain.Setup.Group.GateSelection;

namespace Minoza.Domain.Setup40.Process
{
    /// <summary>
    /// A thickness measured from the selected gates and kept between min and max.
    /// </summary>
    public class ThicknessGateProcessParameters : ProcessParameters
    {
        public double min { get; set; }
        public double max { get; set; }
        public List<GateSelection> gates { get; set; }
    }
}
