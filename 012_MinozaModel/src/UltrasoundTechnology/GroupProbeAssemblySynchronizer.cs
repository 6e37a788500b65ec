/*
 * Keeps the probe assembly selection in step with the group selection. At construction, and on
 * every change of the group selection's Value, it selects the probe assembly the selected group
 * reads from. It does so only when the probe assembly selection is writable and offers that
 * assembly. Dispose unsubscribes once and turns later Dispose calls into no-ops.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Probe;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// While it lives, selecting a group also selects the probe assembly the group uses.
    /// </summary>
    internal sealed class GroupProbeAssemblySynchronizer : IDisposable
    {
        private IChoiceProperty<IGroup> _groupSelection;
        private readonly IChoiceProperty<IProbeAssembly> _probeAssemblySelection;

        public GroupProbeAssemblySynchronizer(IChoiceProperty<IGroup> groupSelection, IChoiceProperty<IProbeAssembly> probeAssemblySelection)
        {
            _groupSelection = groupSelection ?? throw new ArgumentNullException(nameof(groupSelection));
            _probeAssemblySelection = probeAssemblySelection ?? throw new ArgumentNullException(nameof(probeAssemblySelection));

            _groupSelection.PropertyChanged += OnGroupSelectionPropertyChanged;
            SelectProbeAssemblyOfCurrentGroup();
        }

        public void Dispose()
        {
            if (_groupSelection == null)
                return;
            _groupSelection.PropertyChanged -= OnGroupSelectionPropertyChanged;
            _groupSelection = null;
        }

        private void OnGroupSelectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Value changes trigger a new selection; all other property notifications of the
            // group selection are ignored.
            if (e.PropertyName == nameof(IChoiceProperty<IGroup>.Value))
                SelectProbeAssemblyOfCurrentGroup();
        }

        private void SelectProbeAssemblyOfCurrentGroup()
        {
            var probeAssembly = _groupSelection.Value?.SourceProbeAssembly.Value;
            // The probe assembly selection is left as it is in four cases: no group is selected,
            // the group has no source probe assembly, the selection is read-only, or the assembly
            // is not among the available values. In the last case the assembly is not forced into
            // the selection.
            if (probeAssembly == null || _probeAssemblySelection.IsReadOnly)
                return;
            if (_probeAssemblySelection.AvailableValues.Contains(probeAssembly))
                _probeAssemblySelection.Value = probeAssembly;
        }
    }
}
