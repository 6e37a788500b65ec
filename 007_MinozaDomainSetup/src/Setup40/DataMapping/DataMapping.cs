using DiscreteGrid = Minoza.Domain.Setup.DataEncoding.DiscreteGrid;
using ScanPattern = Minoza.Domain.Setup.Enums.ScanPattern;

namespace Minoza.Domain.Setup40.DataMapping
{
    /// <summary>
    /// Places the data grid on one surface of one specimen by the ids it holds.
    /// </summary>
    public class DataMapping
    {
        public uint id { get; set; }
        public uint specimenId { get; set; }
        public uint surfaceId { get; set; }
        public ScanPattern scanPattern { get; set; }
        public DiscreteGrid discreteGrid { get; set; }
    }
}
