/*
 * Reads and writes the time-corrected gain curve of a device group through the programming
 * interface, converting between sizing curves with positions in seconds and device points with
 * times in nanoseconds. On upload, a flattening point is appended after the last point, and the
 * delay and synchro gate are set from the synchro flag and connector capabilities. On read, that
 * trailing point is dropped again unless the last point sits at (0,0). An empty curve is one with
 * no points or a single (0,0) point, and an upload is skipped when both the new and the stored
 * curves are empty.
 */
namespace Minoza.BusinessCore.Programming.Online;

using System;
using System.Linq;
using System.Collections.Generic;

using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;

using Minoza.DataComponent;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;

using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Capabilities;

using WinUtil.Net.Linq;
/// <summary>
/// The TCG configuration for PCU connectors.
/// </summary>
internal class TimeCorrectedGainConfiguration
{
  /// <summary>
  /// First conventional TCG capability entry; it supplies the delay minimums for every upload and
  /// the flattening step for conventional connectors.
  /// </summary>
  private readonly ITimeCorrectedGainCapabilities _conventionalConnectorCapabilities;
  /// <summary>
  /// First phased-array TCG capability entry; it is read only for the flattening step when the
  /// connector is not conventional.
  /// </summary>
  private readonly ITimeCorrectedGainCapabilities _phasedArrayConnectorCapabilities;
  private readonly ProgrammingInterfaceProvider _programmingInterfaceProvider;
  /// <summary>
  /// Gives a group's connector technology, which picks the capability set used for the flattening
  /// step.
  /// </summary>
  private readonly GetConnectorTypeHandler _getConnector;

  /// <summary>
  /// Class constructor
  /// </summary>
  public TimeCorrectedGainConfiguration(DeviceCapabilities capabilities, ProgrammingInterfaceProvider programmingInterfaceProvider, GetConnectorTypeHandler getConnectorType)
  {
    _conventionalConnectorCapabilities = capabilities.ConventionalCapabilities.TimeCorrectedGainCapabilities[0];
    _phasedArrayConnectorCapabilities = capabilities.PhasedArrayCapabilities.TimeCorrectedGainCapabilities[0];
    _programmingInterfaceProvider = programmingInterfaceProvider;
    _getConnector = getConnectorType;
  }

  /// <summary>
  /// Gets the current TCG curve from device.
  /// </summary>
  public IReadOnlySizingCurve GetTimeCorrectedGainCurve(GroupIdentifier groupId, uint contextId)
  {
    var answer = _programmingInterfaceProvider.GetProgrammingInterface(groupId, contextId).GetTcgPoints();
    // Only the first returned entry is used; no entries, or a first entry without points, yields
    // the default curve.
    if (answer.IsNullOrEmpty() || answer.First().Value.Points.Count == 0)
    {
      // Index 0, one point at (0,0) and delay 0: IsEmptyCurve counts this as empty, which lets
      // SetTimeCorrectedGainCurve skip the upload.
      return new TimeCorrectedGainCurve(0, new List<IReadOnlySizingPoint> { new SizingPoint(0, 0) }, 0);
    }
    return UnwrapHsgTcgCurve(answer.First());
  }

  /// <summary>
  /// Sets new TCG curve in the device. 
  /// When called with null or empty curve, the old one is removed from device.
  /// </summary>
  public void SetTimeCorrectedGainCurve(GroupIdentifier groupId, uint contextId, IReadOnlySizingCurve curve, double legacyAscanStart, bool isSynchro)
  {
    // don't spend time uploading this empty default curve to device, just to be sure it's got nothing stored
    if (IsEmptyCurve(curve) && IsEmptyCurve(GetTimeCorrectedGainCurve(groupId, contextId)))
    {
      return;
    }

    if (curve is null)  //Convert null to empty curve for UT2400 control
      curve = new TimeCorrectedGainCurve(0, Enumerable.Empty<IReadOnlySizingPoint>(), 0);

    var progInterface = _programmingInterfaceProvider.GetProgrammingInterface(groupId, contextId);
    // The curve delay is the device A-scan start minus legacyAscanStart, e.g. 1200 - 200 = 1000;
    // without synchro it is raised to DelayOnMainBangMin if smaller.
    double ascanStart = progInterface.GetAScanStart().FirstOrDefault().Value.Start;
    var tcgConfig = new HALServiceGatewayBridge.TCGPointsRequest();
    var tcgPoints = CreateHsgTcgCurve(curve, ascanStart - legacyAscanStart, isSynchro, _getConnector(groupId));
    tcgConfig.Add(tcgPoints);

    progInterface.SetTcgPoints(tcgConfig);
  }

  private IReadOnlySizingCurve UnwrapHsgTcgCurve(KeyValuePair<ushort, HALServiceGatewayBridge.TCGPoints> curve)
  {
    // Device times are nanoseconds, while sizing point positions are seconds.
    double nanosecondToSecondConversionFactor = UnitUtils.GetConversionFactor(UnitType.Nanosecond, UnitType.Second);

    return RemoveFlatteningPointFromCurve(
      new TimeCorrectedGainCurve(
        curve.Value.TCGIndex,
        curve.Value.Points.Select(
          p => new SizingPoint(p.Time * nanosecondToSecondConversionFactor, p.Gain)),
        curve.Value.Delay));
  }

  private HALServiceGatewayBridge.TCGPoints CreateHsgTcgCurve(IReadOnlySizingCurve curve, double curveDelayInNanoseconds, bool isSynchro,
    Technology connectorTechnology = Technology.ConventionalUltrasound)
  {
    double secondToNanosecondFactor = UnitUtils.GetConversionFactor(UnitType.Second, UnitType.Nanosecond);

    // With synchro, the gate-0 minimum is used and the computed delay is ignored; otherwise the
    // delay is at least the main-bang minimum.
    int delay = isSynchro ? (int)_conventionalConnectorCapabilities.DelayOnGate0Min : (int)Math.Max(curveDelayInNanoseconds, _conventionalConnectorCapabilities.DelayOnMainBangMin);

    // When TCG is on Synchro, we need to set useMainBangInstead to false and delay synchro gate on zero for TCG accuracy
    var synchro = !isSynchro ? new HALServiceGatewayBridge.SynchroConfig { Gate = 0, Type = HALServiceGatewayBridge.Synchro.Enum.Main } : new HALServiceGatewayBridge.SynchroConfig { Gate = 0, Type = HALServiceGatewayBridge.Synchro.Enum.Synchro };

    // Enabled is false for an empty curve, so uploading one switches TCG off while still sending
    // the request.
    var tcgPoints = new HALServiceGatewayBridge.TCGPoints
    {
      Enabled = !IsEmptyCurve(curve),
      Delay = delay, // This Delay is used to set DelayOnMainBang or DelayOnGate0
      TCGIndex = (byte)curve.CapabilityIndex,
      SynchroGate = synchro,
      Points = new(curve.Points.Select(p => new HALServiceGatewayBridge.TCGPoint {
          Gain = p.Value,
          Time = (int)Rounding.RoundToResolutionLikeMXU42(p.Position * secondToNanosecondFactor, 1)
        }))
    };

    // Added after conversion, so the last point's time is already in nanoseconds.
    AddFlatteningPointToCurve(tcgPoints, connectorTechnology);

    return tcgPoints;
  }

  private void AddFlatteningPointToCurve(HALServiceGatewayBridge.TCGPoints hsgPoints, Technology connectorTechnology = Technology.ConventionalUltrasound)
  {
    // An empty point list gets no flattening point, so the read side has nothing to strip.
    if (!hsgPoints.Points.Any())
      return;

    double timeStepForFactor;

    // Step is twice the minimum time step, in seconds: e.g. MinimumTimeStep 10e-9 gives 20 ns, so
    // a last point (5000 ns, 12 dB) gains a point (5020 ns, 12 dB), holding the gain flat past the
    // curve's end.
    if (connectorTechnology == Technology.ConventionalUltrasound)
      timeStepForFactor = _conventionalConnectorCapabilities.MinimumTimeStep * 2;
    else
      timeStepForFactor = _phasedArrayConnectorCapabilities.MinimumTimeStep * 2;

    // This factor converts seconds to nanoseconds, which is what the device Time
    // field needs.
    double secondToNanosecondConversionFactor = UnitUtils.GetConversionFactor(UnitType.Second, UnitType.Nanosecond);

    var latestPoint = hsgPoints.Points.Last();
    hsgPoints.Points.Add(new HALServiceGatewayBridge.TCGPoint
    {
      Time = (int)(latestPoint.Time + timeStepForFactor * secondToNanosecondConversionFactor),
      Gain = latestPoint.Gain
    });
  }

  private static TimeCorrectedGainCurve RemoveFlatteningPointFromCurve(TimeCorrectedGainCurve curve)
  {
    // A last point at (0,0) is taken as having no flattening point, so the curve is returned
    // unchanged.
    if (CurveLastPointIsZeroZero(curve))
      return curve;

    var listPoints = curve.Points.ToList();

    if (listPoints.Any())
      listPoints.Remove(listPoints.Last());

    return new TimeCorrectedGainCurve(curve.CapabilityIndex, listPoints, curve.DelayInNanoseconds);
  }

  private static bool CurveLastPointIsZeroZero(IReadOnlySizingCurve curve)
  {
    if (!curve.Points.Any())
      return false;

    // Both gain and position must be approximately zero; a point at position 0 with nonzero gain
    // does not match.
    return Comparison.AreApproximatelyEqual(curve.Points.Last().Value, 0) 
      && Comparison.AreApproximatelyEqual(curve.Points.Last().Position, 0);
  }

  private static bool IsEmptyCurve(IReadOnlySizingCurve curve)
  {
    if (curve?.Points is null) return true;
    // Two points are enough to tell zero, one or more without enumerating the whole sequence.
    var firstPoints = curve.Points.Take(2).ToList();
    return firstPoints.Count == 0 || (firstPoints.Count == 1 && Comparison.AreApproximatelyEqual(firstPoints[0].Position, 0) && Comparison.AreApproximatelyEqual(firstPoints[0].Value, 0));
  }
}
