namespace Minoza.BusinessCore
{
    /// <summary>
    /// Allows placing limits on the maximum number of groups that could ever be present and the number of devices
    /// </summary>
    internal interface IGroupQuantityAccessor
    {
        /// <summary>
        /// Gets the maximum number of groups that could ever be present in all the devices in the system
        /// </summary>
        int GetTotalGroupQuantity();

        /// <summary>
        /// Gets the number of devices being managed by the device engine
        /// </summary>
        int GetDeviceQuantity();
    }
}
