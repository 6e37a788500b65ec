/*
 * Probe ids and a pcs value, all nullable so absent ones stay null.
 */
namespace Minoza.Domain.Setup.Group
{
    public class Conventional
    {
        public uint? probeId { get; set; }
        public uint? pulserProbeId { get; set; }
        public uint? receiverProbeId { get; set; }
        public double? pcs { get; set; }
    }
}
