/*
 * Shared base of the scan configurations: target group, group selector, palettes and palette
 * state, and cursor and cursor-value visibility.
 */
using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Display;
using Minoza.Model.Display.Palette;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Layout.Scans
{
    internal interface IScanConfiguration
    {
        IInternalGroup TargetGroup { get; }
        IChoiceProperty<IGroup> GroupSelector { get; }

        IPalettes Palettes { get; }
        IPalettesState PalettesState { get; }

        IValueProperty<bool> ShowCursors { get; }
        IValueProperty<bool> ShowCursorValues { get; }
    }
}
