using System.Collections.Generic;
using System.ComponentModel;

namespace Minoza.Model.Tool.Property.MultiChoiceBox
{
    /// <summary>
    /// A Multi choice interface.
    /// </summary>
    /// <typeparam name="T">Type of the multi choice options.</typeparam>
    public interface IMultiChoice<out T> : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets an exhaustive list of choice items.
        /// The set of items depends on the <see cref="IMultiChoiceOption{T}.ChoiceType"/>.
        /// </summary>
        IReadOnlyList<IMultiChoiceOption<T>> Items { get; }

        /// <summary>
        /// Gets the current selected options.
        /// </summary>
        IMultiChoiceOption<T> CurrentOptionSelected { get; }

        /// <summary>
        /// Returns true if a filter is selected.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Select every option; listeners are told of the change through PropertyChanged.
        /// </summary>
        void SelectAll();

        /// <summary>
        /// Clear every selection; the None option becomes the current one.
        /// </summary>
        void SelectNone();
    }
}
