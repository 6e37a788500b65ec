/*
 * Receive entry: its own id, an element id and a delay.
 */
namespace Minoza.Domain.Setup.Group
{
    public class Receive
    {
        public uint id { get; set; }
        public uint elementId { get; set; }
        public double delay { get; set; }
    }
}
