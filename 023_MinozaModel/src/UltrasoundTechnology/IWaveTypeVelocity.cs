/*
 * Holds one wave type's velocity settings: transmission, reception and custom flags, source
 * material velocity, offset and total velocity.
 */
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology {
	public interface IWaveTypeVelocity {
		WaveType WaveType { get; }
		IValueProperty<bool> IsTransmission { get; }
		IValueProperty<bool> IsReception { get; }
		IValueProperty<bool> IsCustomVelocity { get; }
		INumericProperty<double> SourceMaterialVelocity { get; }
		INumericProperty<double> Offset { get; }
		INumericProperty<double> TotalVelocity { get; }
	}
}
