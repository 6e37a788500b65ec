using System;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;

namespace Minoza.Model.Tool
{
    /// <summary>
    /// Keeps the selected layout at construction and selects it again on Restore.
    /// </summary>
    internal sealed class LayoutSelectionRestorer : IStateRestorer
    {
        private readonly IChoiceProperty<LayoutType> _layoutId;
        private readonly LayoutType _layoutIdToRestore;

        public LayoutSelectionRestorer(IChoiceProperty<LayoutType> layoutId)
        {
            _layoutId = layoutId ?? throw new ArgumentNullException(nameof(layoutId));
            _layoutIdToRestore = _layoutId.Value;
        }

        public void Restore()
        {
            _layoutId.Value = _layoutIdToRestore;
        }
    }
}
