/*
 * Observable multi-selection contract: a mutable list of selected values taken from a read-only
 * list of available values, with bulk select and clear operations and a read-only flag.
 */
using System.ComponentModel;
using BaseUtil.Net.Collections;

namespace Minoza.Model.Tool
{
    public interface IMultiChoiceProperty<T> : INotifyPropertyChanged
    {
        IObservableList<T> SelectedValues { get; }
        IObservableReadOnlyList<T> AvailableValues { get; }
        bool IsReadOnly { get; }
        void SelectAll();
        void UnselectAll();
    }
}
