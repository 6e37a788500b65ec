/*
 * Exposes the current cursor axis, cursor usage and whether a cursor is selected, each as a
 * property object.
 */
using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Data;

namespace Minoza.Model
{
	public interface ICurrentSelections
	{
        IChoiceProperty<AxisType> CurrentCursorAxis { get; }
        IChoiceProperty<CursorUsage> CurrentCursorUsage { get; }
        IValueProperty<bool> IsCursorSelected { get; }
	}
}
