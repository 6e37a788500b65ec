using System.Collections.Generic;

namespace Minoza.Domain.Setup
{
    /// <summary>
    /// Root of the setup document; its property names are the JSON names.
    /// </summary>
    public class DomainSetup
    {
        public string version { get; set; }
        public string scenario { get; set; }
        public List<Device.AcquisitionUnit> acquisitionUnits { get; set; }
        public List<MotionDevice.MotionDevice> motionDevices { get; set; }
        public List<Wedge.Wedge> wedges { get; set; }
        public List<Probe.Probe> probes { get; set; }
        public List<Specimen.Specimen> specimens { get; set; }
        public List<DataEncoding.DataEncoding> dataEncodings { get; set; }
        public List<Group.Group> groups { get; set; }
    }
}
