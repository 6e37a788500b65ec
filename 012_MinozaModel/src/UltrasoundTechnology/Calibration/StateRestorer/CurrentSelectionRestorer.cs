/*
 * Captures the group that is selected when the restorer is made, and puts that same group back
 * into the selection when Restore is called, so any selection change made in between is undone.
 */
using System;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Tool;

namespace Minoza.Model.UltrasoundTechnology.Calibration.StateRestorer
{
    /// <summary>
    /// Keeps the selected group at construction and selects it again on Restore.
    /// </summary>
    internal sealed class CurrentSelectionRestorer : IStateRestorer
    {
        private readonly IChoiceProperty<IGroup> _currentSelection;
        private readonly IGroup _selectionToRestore;

        public CurrentSelectionRestorer(IChoiceProperty<IGroup> currentSelection)
        {
            _currentSelection = currentSelection ?? throw new ArgumentNullException(nameof(currentSelection));
            // Read only once, so later selection changes never move the point that Restore returns
            // to.
            _selectionToRestore = _currentSelection.Value;
        }

        public void Restore()
        {
            _currentSelection.Value = _selectionToRestore;
        }
    }
}
