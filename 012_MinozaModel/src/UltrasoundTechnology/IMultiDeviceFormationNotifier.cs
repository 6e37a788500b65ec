/*
 * Formation notifier whose current device is set from outside.
 */
using Minoza.Model;

namespace Minoza.Model.UltrasoundTechnology
{
    internal interface IMultiDeviceFormationNotifier : ICurrentFormationNotifier
    {
        void SetCurrentDevice(IInternalDevice currentDevice);
    }
}
