/*
 * Wraps a real IAcquisition and forwards every member to it unchanged, except that Start and Stop
 * can be made to throw for testing. After forwarding Start or Stop, it reloads the developer
 * settings file and throws ApplicationException when the matching PipelineFactorySettings flag is
 * set. Members are implemented explicitly, so they can only be reached through the interface.
 */
using System;
using Minoza.BusinessCore.DeveloperSettings;
using HALServiceGatewayBridge;

namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition.TestProxy
{
  internal class AcquisitionProxy : IAcquisition
  {
    /// <summary>
    /// The wrapped acquisition; every member delegates to it, including Dispose.
    /// </summary>
    private readonly IAcquisition _next;

    public AcquisitionProxy(IAcquisition realAcquisition)
    {
      _next = realAcquisition;
    }

    void IAcquisition.Start()
    {
      // The real start runs first, so when the test exception is thrown the underlying acquisition
      // is already running.
      _next.Start();
      // Settings are reloaded on every call, so toggling the flag in the file takes effect without
      // rebuilding the pipeline.
      DeveloperSettingsFile.LoadCurrent();
      if (DeveloperSettingsFile.CurrentSettings.PipelineFactorySettings.AcquisitionProxyActivateThrows)
        throw new ApplicationException("IAcquisition.Start throw for test purposes");
    }

    void IAcquisition.Stop()
    {
      // As in Start, the real stop has already happened by the time the test exception is raised.
      _next.Stop();
      DeveloperSettingsFile.LoadCurrent();
      if (DeveloperSettingsFile.CurrentSettings.PipelineFactorySettings.AcquisitionProxyDeactivateThrows)
        throw new ApplicationException("IAcquisition.Stop throw for test purposes");      
    }

    double IAcquisition.MaxDataPersistence
    {
      get
      {
        return _next.MaxDataPersistence;
      }
    }

    double IAcquisition.Throughput
    {
      get
      {
        return _next.Throughput;
      }
    }

    double IAcquisition.CycleSize
    {
      get
      {
        return _next.CycleSize;
      }
    }

    bool IAcquisition.IsRunning
    {
      get
      {
        return _next.IsRunning;
      }
    }

    ICycleDataFinder IAcquisition.CycleDataFinder
    {
      get
      {
        return _next.CycleDataFinder;
      }
    }

    ICycleDataClient IAcquisition.CycleDataClient
    {
      set
      {
        // Write-only members pass the value straight to the wrapped acquisition; the proxy keeps
        // no copy of it.
        _next.CycleDataClient = value;
      }
    }

    IExceptionHandler IAcquisition.ExceptionHandler
    {
      set
      {
        _next.ExceptionHandler = value;
      }
    }

    IAcquisition.AcquisitionRateChangeHandler IAcquisition.AcquisitionRateChangedHandler
    {
      set
      {
        _next.AcquisitionRateChangedHandler = value;
      }
    }

    uint IAcquisition.IntegrityValidationErrorLevel
    {
      get
      {
        return _next.IntegrityValidationErrorLevel;
      }
      set
      {
        _next.IntegrityValidationErrorLevel = value;
      }
    }

    PrfConfig IAcquisition.PrfConfig
    {
      get
      {
        return _next.PrfConfig;
      }
      set
      {
        _next.PrfConfig = value;
      }
    }

    AcquisitionRate IAcquisition.AcquisitionRate
    {
      get
      {
        return _next.AcquisitionRate;
      }
      set
      {
        _next.AcquisitionRate = value;
      }
    }

    ICycleDataReader IAcquisition.CreateCycleDataReader(double persistency)
    {
      return _next.CreateCycleDataReader(persistency);
    }

    void IDisposable.Dispose()
    {
      _next.Dispose();
    }

    ICycleData IAcquisition.GetEmptyCycleData()
    {
      return _next.GetEmptyCycleData();
    }

    bool IAcquisition.IsDataClientSupported()
    {
      return _next.IsDataClientSupported();
    }

    bool IAcquisition.IsReaderSupported()
    {
      return _next.IsReaderSupported();
    }
  }
}
