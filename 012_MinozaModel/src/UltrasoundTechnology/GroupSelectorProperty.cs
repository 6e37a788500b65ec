using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// Presents the group selector: the current selection of the groups.
    /// </summary>
    internal sealed class GroupSelectorProperty : ChoiceProperty<IGroup>
    {
        public GroupSelectorProperty(GroupSelector groupSelector)
            : base(groupSelector, NotificationLockProvider.Instance.PropertyChangedLock, nameof(Groups.CurrentSelection))
        {
        }

        /// <summary>
        /// Tells the listeners the selection changed, for a change of the selected group itself.
        /// </summary>
        public void ForceRaiseChanged()
        {
            RaisePropertyChanged(nameof(Value));
        }
    }
}
