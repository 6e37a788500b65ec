/*
 * Exposes the TFM data source of whichever group is currently selected as a choice property that
 * can be read, set and watched. The constructor resolves the selected group and builds the
 * property around delegates that read the field holding that group. It then subscribes to that
 * group's data-source event and to the selector. When the selection changes, the handler moves
 * from the old group to the new one and the property raises a notification. If the selected group
 * is not a TFM group, the property is read-only and its getter and setter throw. Dispose removes
 * both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Data;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FullMatrixCapture.Tfm
{
    public sealed class TfmDataSourceEditor : ITfmDataSourceEditor, IDisposable
    {
        private readonly IReadOnlyValueProperty<IGroup> _groupSelector;

        private readonly IReadOnlyList<IContextGroup> _businessGroups;

        private readonly SimpleChoiceProperty<TfmDataSource> _dataSource;

        /// <summary>
        /// Null whenever the selected group has no match in _businessGroups or is not a TFM group.
        /// </summary>
        private ITotalFocusingMethodContextGroup _currentBusinessGroup;

        public IChoiceProperty<TfmDataSource> DataSource => _dataSource;

        /// <summary>
        /// Builds a new instance which will edit the <see cref="TfmDataSource"/> of the current <see cref="ITotalFocusingMethodContextGroup"/>.
        /// </summary>
        /// <param name="businessGroups">The context groups in which look for the current <see cref="ITotalFocusingMethodContextGroup"/>.</param>
        /// <param name="groupSelector">A provider of the current group</param>
        public TfmDataSourceEditor(
            IReadOnlyValueProperty<IGroup> groupSelector,
            IReadOnlyList<IContextGroup> businessGroups
        )
        {
            _groupSelector = groupSelector ?? throw new ArgumentNullException(nameof(groupSelector));
            _businessGroups = businessGroups ?? throw new ArgumentNullException(nameof(businessGroups));
            // Must be resolved before AttachCurrentGroupEventHandlers runs, since that method
            // subscribes to whatever this field holds.
            _currentBusinessGroup = GetCurrentTfmGroupOrNull();
            _dataSource = InitializeDataSourceProperty();
            AttachCurrentGroupEventHandlers();
            AttachGroupSelectorEventHandlers();
        }

        public void Dispose()
        {
            DetachCurrentGroupEventHandlers();
            DetachGroupSelectorEventHandlers();
        }

        private void AttachGroupSelectorEventHandlers()
        {
            _groupSelector.PropertyChanged += OnCurrentGroupChanged;
        }

        private void DetachGroupSelectorEventHandlers()
        {
            _groupSelector.PropertyChanged -= OnCurrentGroupChanged;
        }

        private void OnCurrentGroupChanged(object sender, PropertyChangedEventArgs e)
        {
            // Unsubscribing before the field is replaced makes the previous group stop driving
            // notifications. In the reverse order the old handler would stay attached with no
            // reference left to detach it.
            DetachCurrentGroupEventHandlers();
            _currentBusinessGroup = GetCurrentTfmGroupOrNull();
            AttachCurrentGroupEventHandlers();

            // Only the read-only state is notified when the new group is not a TFM group, because
            // reading the value would throw.
            if (_currentBusinessGroup != null)
            {
                _dataSource.NotifyValuePropertyChanged();
            }
            else
            {
                _dataSource.NotifyIsReadonlyPropertyChanged();
            }
        }

        private void AttachCurrentGroupEventHandlers()
        {
            if (_currentBusinessGroup == null)
            {
                return;
            }

            _currentBusinessGroup.DataSourceChanged += OnDataSourceChanged;
        }

        private void DetachCurrentGroupEventHandlers()
        {
            if (_currentBusinessGroup == null)
            {
                return;
            }

            _currentBusinessGroup.DataSourceChanged -= OnDataSourceChanged;
        }

        private void OnDataSourceChanged(TfmDataSource dataSource)
        {
            _dataSource.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// The getter and setter both throw InvalidOperationException when no TFM group is
        /// selected, and isReadonly reports exactly that case. The read-only state therefore tells
        /// callers when access would throw.
        /// </summary>
        private SimpleChoiceProperty<TfmDataSource> InitializeDataSourceProperty()
        {
            return new SimpleChoiceProperty<TfmDataSource>(
                getValue: () => (_currentBusinessGroup ?? throw new InvalidOperationException("Current group is not a TFM group.")).DataSource,
                setValue: dataSource =>
                {
                    if (_currentBusinessGroup == null)
                    {
                        throw new InvalidOperationException("Current group is not a TFM group.");
                    }

                    _currentBusinessGroup.DataSource = dataSource;
                },
                availableValues: GetAvailabilities(),
                isReadonly: () => _currentBusinessGroup == null
                );
        }

        private ITotalFocusingMethodContextGroup GetCurrentTfmGroupOrNull()
        {
            // Takes the first business group whose ID equals the selected group's ID. The as cast
            // turns a non-TFM match, like a missing one, into null.
            uint groupId = _groupSelector.Value.ID;
            var group = _businessGroups.FirstOrDefault(g => g.ID == groupId);
            return group as ITotalFocusingMethodContextGroup;
        }

        /// <summary>
        /// As an iterator, the gate check runs only when the sequence is enumerated and reads the
        /// group selected at that moment. GateA is offered only if that group exists and has gate A
        /// enabled.
        /// </summary>
        private IEnumerable<TfmDataSource> GetAvailabilities()
        {
            yield return TfmDataSource.All; // It's always possible to switch to real time acquisition

            if (_currentBusinessGroup != null && _currentBusinessGroup.GateA.Enabled)
            {
                yield return TfmDataSource.GateA;
            }
        }
    }
}
