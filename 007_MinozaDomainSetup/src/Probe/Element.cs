/*
 * One probe element and where it is wired: acquisition unit id, connector name and pin.
 */
namespace Minoza.Domain.Setup.Probe
{
    public class Element
    {
        public uint id { get; set; }
        /// <summary>
        /// Nullable, so an element may have no pin id.
        /// </summary>
        public uint? pinId { get; set; }
        public uint acquisitionUnitId { get; set; }
        public string connectorName { get; set; }
        public int primaryIndex { get; set; }
        public int secondaryIndex { get; set; }
        public bool enabled { get; set; }
    }
}
