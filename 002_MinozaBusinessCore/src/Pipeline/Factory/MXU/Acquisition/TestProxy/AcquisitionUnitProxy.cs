/*
 * Decorates an acquisition unit source so that the acquisition and raw cycle data source it hands
 * out are wrapped in the test proxies that can throw on start or stop.
 */
using Minoza.BusinessCore.DeveloperSettings;
using Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition;
using Minoza.DataComponent;
using HALServiceGatewayBridgeInterface = HALServiceGatewayBridge;

namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition.TestProxy
{
  internal class AcquisitionUnitProxy : IAcquisitionUnitSource
  {
    /// <summary>
    /// Each read of Acquisition or RawCycleDataSource builds a fresh proxy, so two reads return
    /// different wrapper objects around the same inner instance.
    /// </summary>
    public HALServiceGatewayBridgeInterface.IAcquisition Acquisition { get { return GetAcquisition(); } }
    public IRawCycleDataSource RawCycleDataSource { get { return GetRawCycleDataSource(); } }

    /// <summary>
    /// These hold only the most recently created wrappers; each getter call overwrites them.
    /// </summary>
    private AcquisitionProxy _acquisition;
    private RawCycleDataSourceProxy _dataFile;
    private readonly IAcquisitionUnitSource _next;

    public AcquisitionUnitProxy(IAcquisitionUnitSource realSource)
    {
      _next = realSource;
    }

    public ISerializableDescription GetDescription()
    {
      return _next.GetDescription();
    }

    public void Dispose()
    {
      // Disposal goes to the wrapped source only.
      _next.Dispose();
    }

    private HALServiceGatewayBridgeInterface.IAcquisition GetAcquisition()
    {
      var realAcquisition = _next.Acquisition;
      // A null inner acquisition is returned as null rather than wrapped.
      if (realAcquisition == null)
        return realAcquisition;

      _acquisition = new AcquisitionProxy(realAcquisition);
      return _acquisition;
    }

    private IRawCycleDataSource GetRawCycleDataSource()
    {
      var realDataFile = _next.RawCycleDataSource;
      if (realDataFile == null)
        return realDataFile;

      _dataFile = new RawCycleDataSourceProxy(realDataFile);
      return _dataFile;
    }
  }
}
