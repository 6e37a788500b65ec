/*
 * Creates internal devices and updates the first device on request.
 */
namespace Minoza.Model
{
    internal interface IDeviceFactory
    {
        IInternalDevice CreateDevice();
        void UpdateFirstDevice();
    }
}
