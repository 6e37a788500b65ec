/*
 * Settable current, peak-to-peak and default pulser voltages, the list of available voltages, and
 * a call to fall back to the default.
 */
using System.Collections.Generic;

namespace Minoza.BusinessCore.Connector
{
	public interface IPulserVoltage
	{
		double Value { get; set; }
		double PeakToPeakPulserVoltage { get; set; }
		double DefaultPulserVoltage { get; set; }
		IReadOnlyList<double> AvailablePulserVoltages { get; }

		void FallBackToDefaultVoltage();
	}
}
