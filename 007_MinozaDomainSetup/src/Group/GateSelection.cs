/*
 * Refers to a gate by id, together with its time selection.
 */
using Minoza.Domain.Setup.Enums;

namespace Minoza.Domain.Setup.Group
{
    public class GateSelection
    {
        public uint id { get; set; }
        public TimeDetection timeSelection { get; set; }
    }
}
