/*
 * Optional software gain plus a ThicknessGate thickness setting.
 */
using Minoza.Domain.Setup.Group.Ultrasound;

namespace Minoza.Domain.Setup.Group
{
    public class SoftwareProcess
    {
        public double? gain { get; set; }
        public ThicknessGate thickness { get; set; }
    }
}
