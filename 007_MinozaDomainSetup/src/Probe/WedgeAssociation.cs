/*
 * Links a Probe to a wedge by id, with a mounting location id and an orientation.
 */
using Minoza.Domain.Setup.Enums;

namespace Minoza.Domain.Setup.Probe
{
    public class WedgeAssociation
    {
        public uint wedgeId { get; set; }
        public uint mountingLocationId { get; set; }
        public MountingOrientation orientation { get; set; }
    }
}
