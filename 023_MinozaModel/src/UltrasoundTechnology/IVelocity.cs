/*
 * Keeps per-wave-type velocities in an observable dictionary keyed by WaveType, with a wave type
 * choice, total velocity and Reset.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology {
	public interface IVelocity {
		void Reset();
		IObservableReadOnlyDictionary<WaveType, IWaveTypeVelocity> WaveTypeVelocities { get; }
		IChoiceProperty<WaveType> WaveType { get; }
		INumericProperty<double> TotalVelocity { get; }
	}
}
