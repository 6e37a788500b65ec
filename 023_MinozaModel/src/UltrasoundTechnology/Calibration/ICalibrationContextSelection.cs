/*
 * Describes which contexts a calibration targets: an all-contexts flag, or a chosen quantity with
 * an observable list of per-context selectors.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology.Calibration {
	public interface ICalibrationContextSelection {
		IValueProperty<bool> AllContexts { get; }
		IChoiceProperty<int> PartialContextQuantity { get; }
		IObservableReadOnlyList<IContextSelector> PartialContextSelector { get; }
	}
}
