/*
 * One box gate: id, enabled flag, threshold, and y and z imaging bounds given as four separate min
 * and max values.
 */
namespace Minoza.Domain.Setup.Group
{
    public class TfmBoxGate
    {
        public uint id { get; set; }
        public bool enabled { get; set; }
        public double threshold { get; set; }
        public double yImagingMin { get; set; }
        public double yImagingMax { get; set; }
        public double zImagingMin { get; set; }
        public double zImagingMax { get; set; }
    }
}
