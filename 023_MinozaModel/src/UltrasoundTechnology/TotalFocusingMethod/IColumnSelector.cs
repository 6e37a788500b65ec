/*
 * Pairs a choice of column with a numeric identifier for the selected column.
 */
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    public interface IColumnSelector
    {
        IChoiceProperty<IColumn> Column { get; }
        INumericProperty<uint> SelectedColumnId { get; }
    }
}
