/*
 * Optional software gain plus a list of TfmBoxGate entries.
 */
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group.Ultrasound
{
    public class TfmSoftwareProcess
    {
        public double? gain { get; set; }
        public List<TfmBoxGate> boxGates { get; set; }
    }
}
