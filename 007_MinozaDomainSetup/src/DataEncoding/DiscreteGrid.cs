/*
 * Grid over a specimen surface, identified by specimen and surface ids, with a scan pattern, a
 * u-coordinate orientation and its list of Dimension axes.
 */
using System.Collections.Generic;
using Minoza.Domain.Setup.Enums;

namespace Minoza.Domain.Setup.DataEncoding
{
    public class DiscreteGrid
    {
        public uint specimenId { get; set; }
        public uint surfaceId { get; set; }
        public ScanPattern scanPattern { get; set; }
        public UCoordinateOrientation uCoordinateOrientation { get; set; }
        public List<Dimension> dimensions { get; set; }
    }
}
