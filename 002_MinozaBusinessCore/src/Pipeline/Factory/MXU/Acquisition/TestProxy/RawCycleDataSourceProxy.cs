/*
 * Forwards a raw cycle data source, and its file-source members, to the wrapped instance, adding
 * the same test-only throw on Start and Stop as the acquisition proxy. It reads the same
 * AcquisitionProxyActivateThrows and AcquisitionProxyDeactivateThrows flags, so one setting
 * affects both proxies.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.DeveloperSettings;
using Minoza.DataComponent;

namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Acquisition.TestProxy
{
  /// <summary>
  /// Always declares IRawCycleFileDataSource, even when the wrapped source is not a file source.
  /// </summary>
  internal class RawCycleDataSourceProxy : IRawCycleDataSource, IRawCycleFileDataSource
  {
    private readonly IRawCycleDataSource _next;
    private readonly IRawCycleFileDataSource _nextFileDataSource;

    public RawCycleDataSourceProxy(IRawCycleDataSource source)
    {
      _next = source;
      // This is null when the wrapped source is not an IRawCycleFileDataSource. The file-source
      // members below then have nothing to forward to, so they need a file-backed source.
      _nextFileDataSource = _next as IRawCycleFileDataSource;
    }

    #region IRawCycleFileDataSource

    IFilePlayerAsync IRawCycleFileDataSource.FilePlayer { get { return _nextFileDataSource.FilePlayer; } }
    IRawCycleFile IRawCycleFileDataSource.RawCycleFile { get { return _nextFileDataSource.RawCycleFile; } }

    IPositionCollection IRawCycleFileDataSource.CreateBoxPositionCollection(Position fromPosition, Position toPosition)
    {
      return _nextFileDataSource.CreateBoxPositionCollection(fromPosition, toPosition);
    }

    IPositionCollection IRawCycleFileDataSource.CreatePositionCollection(IReadOnlyList<Position> positions)
    {
      return _nextFileDataSource.CreatePositionCollection(positions);
    }

    #endregion

    #region IRawCycleDataSource

    public void Dispose()
    {
      _next.Dispose();
    }

    public ISerializableDescription GetDescription()
    {
      return _next.GetDescription();
    }

    public bool IsRunning()
    {
      return _next.IsRunning();
    }

    public void SetCallBack(IRawCycleDataSourceCallBack destination)
    {
      _next.SetCallBack(destination);
    }

    public void Start()
    {
      // The real source starts before the flag check, and the exception text names IAcquisition
      // even though it is thrown from this class.
      _next.Start();
      DeveloperSettingsFile.LoadCurrent();
      if (DeveloperSettingsFile.CurrentSettings.PipelineFactorySettings.AcquisitionProxyActivateThrows)
        throw new ApplicationException("IAcquisition.Start throw for test purposes");
    }

    public void Stop()
    {
      _next.Stop();
      // Settings are reloaded on each call, as in Start.
      DeveloperSettingsFile.LoadCurrent();
      if (DeveloperSettingsFile.CurrentSettings.PipelineFactorySettings.AcquisitionProxyDeactivateThrows)
        throw new ApplicationException("IAcquisition.Stop throw for test purposes");
    }

    #endregion
  }
}
