/*
 * Disposable editor offering pulser voltage and peak-to-peak voltage as double choices.
 */
using System;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology {
	public interface IPulserEditor : IDisposable {
		IChoiceProperty<double> PulserVoltage { get; }
		IChoiceProperty<double> PulserPeakToPeakVoltages { get; }
	}
}
