/*
 * Wraps three programming calls of TotalFocusingMethodConfiguration so the duration of each is
 * reported to Statistics. Each override restarts the single stopwatch, calls the base method with
 * the same arguments, then passes the elapsed time to the matching Statistics Add method.
 * Statistics.Instance is dereferenced directly, so constructing this type requires
 * Statistics.IsEnabled to be true.
 */
using System.Collections.Generic;
using System.Diagnostics;
using HALServiceGatewayBridge;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Programming.Online;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.Diagnostic;

internal class TimedTotalFocusingMethodConfiguration : TotalFocusingMethodConfiguration
{
	/// <summary>
	/// One stopwatch shared by all three overrides; each call restarts it, so a recorded time
	/// covers only the base call made inside that override.
	/// </summary>
	private readonly Stopwatch _watch;

	public TimedTotalFocusingMethodConfiguration(IUltrasoundDataProducer dataProducer, DeviceCapabilities deviceCapabilities)
		: base(dataProducer, deviceCapabilities)
	{
		_watch = new Stopwatch();
	}

	public override void SetFullMatrixCaptureProgrammingParameters(List<byte> pulsers, List<byte> receivers, byte elementaryAScanDecimationFactor, double elementaryAScanStart, double elementaryAScanLength, ushort inputGain, double pulseWidth, bool isPhaseTfmEnabled, FmcMode modelFmcMode, IReadOnlyList<IReadOnlyList<double>> vsaDelays, IVsaFiringLaw vsaFiringLaw)
	{
		// If the base call throws, the timing line is not reached and nothing is recorded for that
		// call.
		_watch.Restart();
		base.SetFullMatrixCaptureProgrammingParameters(pulsers, receivers, elementaryAScanDecimationFactor, elementaryAScanStart, elementaryAScanLength, inputGain, pulseWidth, isPhaseTfmEnabled, modelFmcMode, vsaDelays, vsaFiringLaw);
		Statistics.Instance.AddFmcProgrammingParameters(_watch.Elapsed);
	}

	public override void AddTotalFocusingMethodColumn(uint columnID, TotalFocusingMethodColumn hsgBridgeColumn)
	{
		_watch.Restart();
		base.AddTotalFocusingMethodColumn(columnID, hsgBridgeColumn);
		Statistics.Instance.AddFmcProgrammingAddColumn(_watch.Elapsed);
	}

	public override void ApplyTotalFocusingMethodColumns(List<uint> columnIDs)
	{
		_watch.Restart();
		base.ApplyTotalFocusingMethodColumns(columnIDs);
		Statistics.Instance.AddFmcProgrammingApplyColumns(_watch.Elapsed);
	}
}
