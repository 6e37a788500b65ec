using System.Collections.Generic;
using AcquisitionUnit = Minoza.Domain.Setup.Device.AcquisitionUnit;
using MotionDevice = Minoza.Domain.Setup.MotionDevice.MotionDevice;
using Probe = Minoza.Domain.Setup.Probe.Probe;
using Specimen = Minoza.Domain.Setup.Specimen.Specimen;
using Wedge = Minoza.Domain.Setup.Wedge.Wedge;

namespace Minoza.Domain.Setup40
{
    /// <summary>
    /// Root of the 4.0 setup document; its property names are the JSON names. Devices, wedges,
    /// probes and specimens keep the 3.x types; data mappings and groups are the 4.0 ones.
    /// </summary>
    public class DomainSetup
    {
        public string version { get; set; }
        public string scenario { get; set; }
        public List<AcquisitionUnit> acquisitionUnits { get; set; }
        public List<MotionDevice> motionDevices { get; set; }
        public List<Wedge> wedges { get; set; }
        public List<Probe> probes { get; set; }
        public List<Specimen> specimens { get; set; }
        public List<DataMapping.DataMapping> dataMappings { get; set; }
        public List<Group.Group> groups { get; set; }
    }
}
