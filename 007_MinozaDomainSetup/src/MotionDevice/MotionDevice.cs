/*
 * One entry of the setup's motionDevices list, holding an id, a name and encoder settings.
 */
namespace Minoza.Domain.Setup.MotionDevice
{
    public class MotionDevice
    {
        public uint id { get; set; }
        public string name { get; set; }
        public Encoder encoder { get; set; }
    }
}
