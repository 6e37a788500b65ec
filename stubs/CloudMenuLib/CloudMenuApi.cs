// Stand-in for the device's cloud service library CloudMenuLib. This machine has no such service,
// so the device is neither registered nor connected, as a device without network would be.
namespace CloudMenuLib
{
    public class CloudMenuApi
    {
        public bool IsDeviceRegisteredToOsc()
        {
            return false;
        }

        public bool IsIotReady()
        {
            return false;
        }
    }
}
