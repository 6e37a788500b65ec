/*
 * A device selector that exposes the current device through its internal interface.
 */
namespace Minoza.Model
{
    internal interface IInternalDeviceSelector : IDeviceSelector
    {
        IInternalDevice InternalCurrentDevice { get; }
    }
}
