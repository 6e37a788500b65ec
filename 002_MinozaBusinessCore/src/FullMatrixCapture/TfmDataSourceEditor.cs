/*
 * Exposes the TFM data source of the currently selected group as a choice property that can be
 * read and set. The selected group is looked up by ID in the business group list and is kept only
 * if it is a TFM context group; otherwise it is treated as null. When the selection changes, the
 * handler moves from the old group's DataSourceChanged event to the new group's, then tells
 * listeners that either the value or the read-only state has changed. Dispose removes both
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    public sealed class TfmDataSourceEditor : ITfmDataSourceEditor, IDisposable
	{
		private readonly IReadOnlyValueProperty<IGroup> _groupSelector;
		private readonly IReadOnlyList<IContextGroup> _businessGroups;
		private readonly SimpleChoiceProperty<TfmDataSource> _dataSource;
		private ITotalFocusingMethodContextGroup _currentBusinessGroup;

		public IChoiceProperty<TfmDataSource> DataSource => _dataSource;

		public TfmDataSourceEditor(IReadOnlyValueProperty<IGroup> groupSelector, IReadOnlyList<IContextGroup> businessGroups)
		{
			_groupSelector = groupSelector ?? throw new ArgumentNullException(nameof(groupSelector));
			_businessGroups = businessGroups ?? throw new ArgumentNullException(nameof(businessGroups));
			// Resolved before the property is built, because the property's lambdas and possible
			// values read this field.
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

		private void OnCurrentGroupChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Detaches from the old group before the field is overwritten; otherwise the old group
			// would keep calling this editor.
			DetachCurrentGroupEventHandlers();

			_currentBusinessGroup = GetCurrentTfmGroupOrNull();

			AttachCurrentGroupEventHandlers();

			// A TFM group has a value that may now differ; without one, the property has become
			// read-only.
			if(_currentBusinessGroup != null)
				_dataSource.NotifyValuePropertyChanged();
			else
				_dataSource.NotifyIsReadonlyPropertyChanged();
		}

		private void AttachCurrentGroupEventHandlers()
		{
			if (_currentBusinessGroup == null)
				return;

			_currentBusinessGroup.DataSourceChanged += OnDataSourceChanged;
		}

		private void DetachCurrentGroupEventHandlers()
		{
			if (_currentBusinessGroup == null)
				return;

			_currentBusinessGroup.DataSourceChanged -= OnDataSourceChanged;
		}

		private void OnDataSourceChanged(TfmDataSource dataSource)
		{
			_dataSource.NotifyValuePropertyChanged();
		}

        private SimpleChoiceProperty<TfmDataSource> InitializeDataSourceProperty()
        {
			// Reads and writes throw InvalidOperationException while no TFM group is selected; the
			// last lambda marks the property read-only in that same case.
			return new SimpleChoiceProperty<TfmDataSource>(() =>
				(_currentBusinessGroup ?? throw new InvalidOperationException("Current group is not a TFM group."))
				.DataSource,
				dataSource =>
				{
					if (_currentBusinessGroup == null)
						throw new InvalidOperationException("Current group is not a TFM group.");
					_currentBusinessGroup.DataSource = dataSource;
				},
				GetPossibleValues(),
				() => _currentBusinessGroup == null);
        }

        private ITotalFocusingMethodContextGroup GetCurrentTfmGroupOrNull()
		{
			// A group ID that matches no business group yields null, and a match that is not a TFM
			// group also becomes null through the cast.
			var groupId = _groupSelector.Value.ID;
			var group = _businessGroups.FirstOrDefault(g => g.ID == groupId);

			return group as ITotalFocusingMethodContextGroup;
		}

		/// <summary>
		/// As an iterator, this is evaluated again on each enumeration and uses the group and gate
		/// state at that moment. Raw is always offered, and Gated is offered only when a TFM group
		/// is selected and its gate A is enabled.
		/// </summary>
		private IEnumerable<TfmDataSource> GetPossibleValues()
		{
			yield return TfmDataSource.Raw;
			if (_currentBusinessGroup == null || !_currentBusinessGroup.GateA.Enabled)
				yield break;
			yield return TfmDataSource.Gated;
		}
    }
}
