/*
 * Presents the observable list of groups with a current selection, formation and gate notifiers,
 * removal, lookup by ID, and factories for editors.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.Model.UltrasoundTechnology {
	public interface IGroups : IObservableReadOnlyList<IGroup> {
		IChoiceProperty<IGroup> CurrentSelection { get; }

		ICurrentFormationNotifier CurrentFormationNotifier { get; }
		ICurrentGateNotifier CurrentGateNotifier { get; }
		bool AllowMultipleLinearAtZeroGroups { get; }

		void Remove(IGroup group);
		/// <summary>
		/// Try pattern: returns a bool and hands the group back through the out parameter.
		/// </summary>
		bool TryGetById(uint id, out IGroup group);
		ITcgCalibration GetTimeCorrectedGainManualEditor();
		IPulserEditor CreatePulserEditor();
		IMergedBScanWindowEditor CreateMergedBScanWindowEditor();
	}
}
