/*
 * A thickness range given by min and max, plus a list of gate selections.
 */
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group.Ultrasound
{
    public class ThicknessGate
    {
        public double min { get; set; }
        public double max { get; set; }
        public List<GateSelection> gates { get; set; }
    }
}
