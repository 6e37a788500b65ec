/*
 * Tracks the formation settings of whichever group the GroupSelector holds. It raises
 * CurrentFormationTypeChanged when the selected group changes and when that formation's Type value
 * changes. The constructor subscribes to the selector and then runs UpdateCurrentGroup once, so
 * the state is filled before any event arrives. Each update disposes the old Type trigger before
 * creating a new one, so only one formation is watched at a time.
 */
namespace Minoza.Model.UltrasoundTechnology {
  using System;
  using BaseUtil.Net.Extensions;
  using BaseUtil.Net.Utilities;
  using BaseUtil.Net.Value.Presentation;

  internal sealed class CurrentFormationNotifier : IInternalFormationNotifier {
    private GroupSelector _groupSelector;
    private PropertyChangeActionTrigger _formationTypeChangeActionTrigger;

    public FormationType CurrentGroupCurrentFormationType {
      get {
        IFormationSettings currentFormation = CurrentGroupFormationSettings;
        if (currentFormation == null) {
          // Throws instead of returning a default when the selector holds no group, so callers
          // should check IsValid first.
          throw new InvalidOperationException("Current group is null and therefore, no current formation is available.");
        }

        return currentFormation.Type.Value;
      }
    }

    public IFormationSettings CurrentGroupFormationSettings => InternalCurrentFormation;

    public IInternalFormationSettings InternalCurrentFormation { get; private set; }

    public bool IsValid => CurrentGroupFormationSettings != null;

    public event Action CurrentFormationTypeChanged;

    public CurrentFormationNotifier(GroupSelector groupSelector) {
      groupSelector.ThrowIfNull(nameof(groupSelector));

      _groupSelector = groupSelector;
      _groupSelector.ValueChanged += OnCurrentGroupChanged;

      UpdateCurrentGroup();
    }

    public void Dispose() {
      // A null selector marks the notifier as already disposed, so repeated Dispose calls do
      // nothing.
      if (_groupSelector == null) {
        return;
      }
      _groupSelector.ValueChanged -= OnCurrentGroupChanged;
      _groupSelector = null;

      _formationTypeChangeActionTrigger?.Dispose();
      _formationTypeChangeActionTrigger = null;
    }

    public IContextSelector GetContextSelector() => InternalCurrentFormation?.Contexts.Value?.ContextSelector;

    private void UpdateCurrentGroup() {
      _formationTypeChangeActionTrigger?.Dispose();
      _formationTypeChangeActionTrigger = null;

      IInternalGroup group = _groupSelector.Current;
      if (group == null) {
        InternalCurrentFormation = null;
        return;
      }

      InternalCurrentFormation = group.InternalFormationSettings;
      _formationTypeChangeActionTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(InternalCurrentFormation.Type, OnFormationTypeChanged);
    }

    private void OnCurrentGroupChanged(object sender, EventArgs e) {
      UpdateCurrentGroup();
      // This runs after UpdateCurrentGroup, so handlers read the new group's formation. It fires
      // on every group change, even when the formation type stays the same.
      CurrentFormationTypeChanged?.Invoke();
    }

    private void OnFormationTypeChanged(FormationType formationType) {
      CurrentFormationTypeChanged?.Invoke();
    }
  }
}
