/*
 * A device list that gives its items and selector as internal interfaces; InternalItems is
 * redeclared with new.
 */
using System.Collections.Generic;

namespace Minoza.Model
{
    internal interface IInternalDevices : IDevices
    {
        new IReadOnlyList<IInternalDevice> InternalItems { get; }

        IInternalDeviceSelector InternalSelector { get; }
    }
}
