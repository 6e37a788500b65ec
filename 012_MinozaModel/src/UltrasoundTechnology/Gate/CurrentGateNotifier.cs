/*
 * Exposes the C-scan gate selector and gate collection of the current group's ultrasound
 * formation. Both are looked up again through the formation notifier on every access, so they
 * always follow the current group and formation without being cached. A change of formation type
 * is passed on as GateSelectionChanged. After Dispose the notifier is dropped, and every lookup
 * returns null from then on.
 */
using System;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology.Gate
{
    /// <summary>
    /// The gates of the formation of the current group, followed through group and formation
    /// changes.
    /// </summary>
    internal sealed class CurrentGateNotifier : ICurrentGateNotifier, IDisposable
    {
        private ICurrentFormationNotifier _formationNotifier;

        public CurrentGateNotifier(ICurrentFormationNotifier formationNotifier)
        {
            _formationNotifier = formationNotifier ?? throw new ArgumentNullException(nameof(formationNotifier));
            _formationNotifier.CurrentFormationTypeChanged += OnCurrentFormationTypeChanged;
        }

        [Obsolete]
        public event Action GateSelectionChanged;

        public bool IsValid => CurrentGateAccessor != null;

        public IChoiceProperty<IGate> GateSelector => CurrentGateAccessor?.GetCurrentGateSelector();

        public IObservableReadOnlyGateCollection<GateID> AvailableGates => CurrentGateAccessor?.ByGroupGates;

        /// <summary>
        /// Any missing link in this chain yields null: no notifier after Dispose, no group
        /// settings, or no formation. A null here makes IsValid false and the other two properties
        /// null.
        /// </summary>
        private ICScanGateAccessor CurrentGateAccessor =>
            _formationNotifier?.CurrentGroupFormationSettings?.UltrasoundFormation.Value?.CScanGateAccessor;

        public void Dispose()
        {
            if (_formationNotifier == null)
                return;
            _formationNotifier.CurrentFormationTypeChanged -= OnCurrentFormationTypeChanged;
            _formationNotifier = null;
        }

        private void OnCurrentFormationTypeChanged()
        {
#pragma warning disable CS0612 // Type or member is obsolete
            GateSelectionChanged?.Invoke();
#pragma warning restore CS0612
        }
    }
}
