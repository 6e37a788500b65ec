/*
 * Wraps a choice value over a live list that mirrors the device's group collection, and exposes it
 * as the group selection. Every selection change, whether through Value or through the Select
 * methods, runs inside the scope returned by the given factory, and that scope is disposed after
 * the change. The choice starts empty and unlimited, so removing the selected group does not move
 * the selection until AutoAdjustOnCollectionChange is turned on. Reading Value falls back to the
 * first group while the stored choice is not in the collection. Dispose releases the choice before
 * the list it reads from.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using Minoza.Model.Diagnostic;

namespace Minoza.Model.UltrasoundTechnology
{
    /// <summary>
    /// The selected group among the groups of a device. A change of selection is made inside the
    /// scope given by the device; once AutoAdjustOnCollectionChange is set, removing the selected
    /// group selects the first one left.
    /// </summary>
    internal sealed class GroupSelector : IChoiceValue<IGroup>, IDisposable
    {
        private readonly Func<IDisposable> _getChangeGroupScopeWrapper;
        private readonly GroupCollection _groups;
        private readonly SynchronizedObservableReadOnlyList<IGroup, IGroup> _availableGroups;
        private readonly ChoiceValue<IGroup> _choiceValue;

        public GroupSelector(GroupCollection groups, Func<IDisposable> getChangeGroupScopeWrapper, INotificationLock notificationLock)
        {
            if (groups == null) throw new ArgumentNullException(nameof(groups));
            // May be null. The null-conditional invocations then return null, and a using
            // statement on null does nothing, so changes run with no scope.
            _getChangeGroupScopeWrapper = getChangeGroupScopeWrapper;
            _groups = groups;

            // The selector owns the list following the groups, so the builder never disposes it.
            _availableGroups = new SynchronizedObservableReadOnlyList<IGroup, IGroup>(groups, new NullConverter<IGroup>(), notificationLock);
            var builder = ValueBuilderPool.Instance.GetChoiceValueBuilderInstance<IGroup>(DiagnosticSingleton.HandlePropertyLogging);
            builder.NotificationLock = notificationLock;
            _choiceValue = builder
                .SetAvailableItemsExternal(_availableGroups)
                .SetValue((IGroup)null)
                .BuildResult("GroupSelector_Value");
            // AutoAdjustOnCollectionChange therefore starts out false and stays false until a
            // caller sets it.
            _choiceValue.IsUnlimited = true;
        }

        /// <summary>
        /// The selected group.
        /// </summary>
        public IInternalGroup Current => (IInternalGroup)Value;

        public bool AutoAdjustOnCollectionChange
        {
            // The two flags are inverses: setting AutoAdjustOnCollectionChange to true sets
            // IsUnlimited to false.
            get => !_choiceValue.IsUnlimited;
            set => _choiceValue.IsUnlimited = !value;
        }

        /// <summary>
        /// The selected group; while it is not among the device's groups (they are rebuilt under
        /// the notification lock, before the choice hears of it) the first group, or none.
        /// </summary>
        public IGroup Value
        {
            // Example: with groups A and B, and a stored choice of a group that was just removed
            // from the collection, the getter returns A before the choice has been told. With no
            // groups it returns null. Because of the as-cast, a stored item that is not a Group
            // also falls back to the first group.
            get => !_choiceValue.IsEmpty && _groups.Contains(_choiceValue.Value as Group) ? _choiceValue.Value : _groups.FirstOrDefault();
            set
            {
                // The scope is opened before the assignment and disposed after it, so the change
                // and anything raised during it happen inside the scope.
                using (_getChangeGroupScopeWrapper?.Invoke())
                {
                    _choiceValue.Value = value;
                }
            }
        }

        public bool IsReadOnly => _choiceValue.IsReadOnly;

        public UnitType Unit => _choiceValue.Unit;

        public IObservableReadOnlyList<IGroup> AvailableValues => _choiceValue.AvailableValues;

        public bool IsEmpty => _choiceValue.IsEmpty;

        public event EventHandler ValueChanged
        {
            add => _choiceValue.ValueChanged += value;
            remove => _choiceValue.ValueChanged -= value;
        }

        public event EventHandler ReadOnlyChanged
        {
            add => _choiceValue.ReadOnlyChanged += value;
            remove => _choiceValue.ReadOnlyChanged -= value;
        }

        public event EventHandler UnitChanged
        {
            add => _choiceValue.UnitChanged += value;
            remove => _choiceValue.UnitChanged -= value;
        }

        public event ValueAdjustedEventHandler<IGroup> ValueAdjusted
        {
            add => _choiceValue.ValueAdjusted += value;
            remove => _choiceValue.ValueAdjusted -= value;
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add => _choiceValue.PropertyChanged += value;
            remove => _choiceValue.PropertyChanged -= value;
        }

        public bool HasSubscribers()
        {
            return _choiceValue.HasSubscribers();
        }

        public void SelectNext()
        {
            using (_getChangeGroupScopeWrapper?.Invoke())
            {
                _choiceValue.SelectNext();
            }
        }

        public void SelectPrevious()
        {
            using (_getChangeGroupScopeWrapper?.Invoke())
            {
                _choiceValue.SelectPrevious();
            }
        }

        public void SelectFirst()
        {
            using (_getChangeGroupScopeWrapper?.Invoke())
            {
                _choiceValue.SelectFirst();
            }
        }

        public void SelectLast()
        {
            using (_getChangeGroupScopeWrapper?.Invoke())
            {
                _choiceValue.SelectLast();
            }
        }

        public void Dispose()
        {
            // Disposes the choice first, then the list it was built on, which this selector owns.
            _choiceValue.Dispose();
            _availableGroups.Dispose();
        }
    }
}
