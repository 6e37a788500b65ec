/*
 * Identity and descriptive strings for an acquisition unit, plus its acquisition rate as a double.
 */
namespace Minoza.Domain.Setup.Device
{
    public class AcquisitionUnit
    {
        public uint id { get; set; }
        public string platform { get; set; }
        public string model { get; set; }
        public string serialNumber { get; set; }
        public string name { get; set; }
        public double acquisitionRate { get; set; }
    }
}
