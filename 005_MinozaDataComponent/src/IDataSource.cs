/*
 * Disposable, describable data source that exposes an acquisition and a raw cycle data source; the
 * device variant adds a string id.
 */
using System;
using HALServiceGatewayBridge;

namespace Minoza.DataComponent
{
    public interface IDataSource : IDisposable, IDescriptable
    {
        IAcquisition Acquisition { get; }
        IRawCycleDataSource RawCycleDataSource { get; }
    }

    public interface IDataSourceDevice : IDataSource
    {
        string DeviceId { get; }
    }
}
