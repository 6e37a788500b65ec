/*
 * Describes one grid axis by its AxisType; every other property is nullable, so unset values stay
 * null, and an axis can carry a list of DataBeam entries.
 */
using System.Collections.Generic;
using Minoza.Domain.Setup.Enums;

namespace Minoza.Domain.Setup.DataEncoding
{
    public class Dimension
    {
        public AxisType axis { get; set; }
        public double? offset { get; set; }
        public uint? quantity { get; set; }
        public double? resolution { get; set; }
        public uint? motionDeviceId { get; set; }
        public PrimaryAxisReference? name { get; set; }
        public long? lastCellRewrited { get; set; }
        public List<DataBeam> beams { get; set; }
    }
}
