/*
 * A layout selector that changes the layout and the current group, updates when the C-scan or
 * B-scan count changes, and can activate on selection.
 */
using Minoza.Model.Display;
using System;

namespace Minoza.Model.Layout
{
    internal interface IInternalLayoutSelector : ILayoutSelector
    {
        Boolean ActivateOnSelection { get; set; }

        void ChangeLayout(LayoutType layoutId);

        void ChangeCurrentGroup();

        void UpdateLayoutIfCscansCountChanged();

        void UpdateLayoutIfBscansCountChanged();
    }
}
