/*
 * Pairs an id with an int element id.
 */
namespace Minoza.Domain.Setup.Group
{
    public class TfmElement
    {
        public uint id { get; set; }
        public int elementId { get; set; }
    }
}
