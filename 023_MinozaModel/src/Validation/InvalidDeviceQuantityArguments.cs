/*
 * Pairs a device count from the setup with a device count from the business side, stored in public
 * mutable fields.
 */
using Minoza.Model.Version;


namespace Minoza.Model.Validation
{
    public class InvalidDeviceQuantityArguments
    {
        public int DeviceQuantityInSetup;
        public int DeviceQuantityInBusiness;

        public InvalidDeviceQuantityArguments(int deviceQuantityInSetup, int deviceQuantityInBusiness)
        {
            DeviceQuantityInSetup = deviceQuantityInSetup;
            DeviceQuantityInBusiness = deviceQuantityInBusiness;
        }
    }
}
