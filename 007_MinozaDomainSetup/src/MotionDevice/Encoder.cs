/*
 * Encoder settings of a MotionDevice: mode, step resolution, acquisition direction and preset, all
 * plain settable values.
 */
using Minoza.Domain.Setup.Enums;

namespace Minoza.Domain.Setup.MotionDevice
{
    public class Encoder
    {
        public EncoderMode mode { get; set; }
        public double stepResolution { get; set; }
        public AcquisitionDirection acquisitionDirection { get; set; }
        public double preset { get; set; }
    }
}
