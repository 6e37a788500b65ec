/*
 * Backs a bindable multi-select of groups, with one SingleItem option per group.
 * CurrentOptionSelected is a summary option chosen from how many groups are ticked. When a user
 * toggles an option, OnSingleItemSelectionChanges sends the full ticked list to the callback and
 * refreshes the summary. SelectAll and SelectNone do the same in bulk, while the constructor and
 * UpdateSelection change ticks without calling the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.Model.UltrasoundTechnology;
using Prism.Mvvm;
using Minoza.Model.Tool.Property.MultiChoiceBox;

namespace Minoza.Model.Alarm
{
    public class GroupsMultiChoice : BindableBase, IMultiChoice<IGroup>
    {
        private readonly IReadOnlyList<IGroup> _groups;
        private readonly List<MultiChoiceOption<IGroup>> _items = new List<MultiChoiceOption<IGroup>>();
        private readonly Action<IReadOnlyList<IGroup>> _groupSelectionChanged;

        /// <summary>
        /// These three summary options hold no group and are only ever used as
        /// CurrentOptionSelected.
        /// </summary>
        private readonly MultiChoiceOption<IGroup> _noneOption = new MultiChoiceOption<IGroup>(MultiChoiceOptionType.None, null, null);
        private readonly MultiChoiceOption<IGroup> _allOption = new MultiChoiceOption<IGroup>(MultiChoiceOptionType.All, null, null);
        private readonly MultiChoiceOption<IGroup> _multipleOption = new MultiChoiceOption<IGroup>(MultiChoiceOptionType.Multiple, null, null);
        private IMultiChoiceOption<IGroup> _currentOptionSelected;
        private bool _isReadOnly;

        public IReadOnlyList<IMultiChoiceOption<IGroup>> Items => _items;
        public IMultiChoiceOption<IGroup> CurrentOptionSelected { get => _currentOptionSelected; private set => SetProperty(ref _currentOptionSelected, value); }

        public bool IsReadOnly { get => _isReadOnly; set => SetProperty(ref _isReadOnly, value); }

        public GroupsMultiChoice(
            IReadOnlyList<IGroup> groups,
            IReadOnlyList<IGroup> selectedGroups,
            bool isReadonly,
            Action<IReadOnlyList<IGroup>> groupSelectionChanged)
        {
            _groups = groups ?? throw new ArgumentNullException(nameof(groups));
            _groupSelectionChanged = groupSelectionChanged;

            // Items must exist before SelectGroups can tick them, and the summary is computed
            // last. The callback is not invoked during construction.
            InitializeItems();
            IsReadOnly = isReadonly;
            SelectGroups(selectedGroups);
            UpdateOptionType();
        }

        private void InitializeItems()
        {
            foreach (IGroup group in _groups)
            {
                _items.Add(
                    new MultiChoiceOption<IGroup>(
                        MultiChoiceOptionType.SingleItem,
                        group,
                        OnSingleItemSelectionChanges));
            }
        }

        private void SelectGroups(IReadOnlyList<IGroup> groups)
        {
            if (groups == null)
                return;

            foreach (IGroup group in groups)
            {
                // Matched by reference. Selected groups not found in the list are ignored.
                MultiChoiceOption<IGroup> item = _items.FirstOrDefault(c => c.Item == group);
                item?.SetIsSelected(isSelected: true, false);
            }
        }

        /// <summary>
        /// Each single-item option calls this, so every user toggle reports the whole ticked list
        /// and not just the item that changed.
        /// </summary>
        private void OnSingleItemSelectionChanges()
        {
            NotifyGroupSelectionChanged();
            UpdateOptionType();
        }

        public void SelectAll()
        {
            foreach (MultiChoiceOption<IGroup> item in _items)
            {
                item.SetIsSelected(isSelected: true, false);
            }

            NotifyGroupSelectionChanged();
            UpdateOptionType();
        }

        public void SelectNone()
        {
            foreach (MultiChoiceOption<IGroup> item in _items)
            {
                item.SetIsSelected(false, false);
            }

            NotifyGroupSelectionChanged();
            UpdateOptionType();
        }

        private void NotifyGroupSelectionChanged()
        {
            var selectGroups = new List<IGroup>();
            foreach (MultiChoiceOption<IGroup> item in _items)
            {
                if (item.IsSelected)
                    selectGroups.Add(item.Item);
            }

            _groupSelectionChanged?.Invoke(selectGroups);
        }

        private void UpdateOptionType()
        {
            // The checks run in this order: zero ticked gives None, all ticked gives All, one
            // gives that group's option, and anything else gives Multiple. So with only one group
            // available, ticking it shows All. With three groups and two ticked, the result is
            // Multiple.
            int isSelectedCount = _items.Count(x => x.IsSelected);

            if (isSelectedCount == 0)
            {
                CurrentOptionSelected = _noneOption;
                return;
            }

            if (isSelectedCount == _items.Count)
            {
                CurrentOptionSelected = _allOption;
                return;
            }

            if (isSelectedCount == 1)
            {
                MultiChoiceOption<IGroup> groupOption = _items.FirstOrDefault(c => c.IsSelected);
                // Cannot be null here, because exactly one item is ticked.
                if (groupOption != null)
                {
                    CurrentOptionSelected = groupOption;
                    return;
                }
            }
            else
            {
                CurrentOptionSelected = _multipleOption;
            }
        }

        /// <summary>
        /// Brings the ticks in line with an outside list without calling the callback, so the list
        /// owner is not notified of its own change. A null list throws.
        /// </summary>
        public void UpdateSelection(IReadOnlyList<IGroup> selectedGroups)
        {
            foreach (MultiChoiceOption<IGroup> choice in _items)
            {
                bool isSelected = selectedGroups.Any(g => choice.Item == g);
                choice.SetIsSelected(isSelected, false);
            }

            UpdateOptionType();
        }
    }
}
