/*
 * Identified data encoding whose only content is one DiscreteGrid.
 */
namespace Minoza.Domain.Setup.DataEncoding
{
    public class DataEncoding
    {
        public uint id { get; set; }
        public DiscreteGrid discreteGrid { get; set; }
    }
}
