using Prism.Mvvm;
using System;

namespace Minoza.Model.Tool.Property.MultiChoiceBox
{
    /// <summary>
    /// Multi choice option
    /// </summary>
    public class MultiChoiceOption<T> : BindableBase, IMultiChoiceOption<T>
    {
        private readonly Action _itemSelectionChangedAction;
        private bool _isSelected;

        /// <summary>
        /// Gets the MultiChoiceOptionType that represents basic types for the available options.
        /// </summary>
        /// <value>
        /// The type of the choice.
        /// </value>
        public MultiChoiceOptionType ChoiceType { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                SetIsSelected(value, true);
            }
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <value>
        /// The item.
        /// </value>
        public T Item { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiChoiceOption{T}"/> class.
        /// </summary>
        /// <param name="choiceType">Type of the choice.</param>
        /// <param name="item">The item.</param>
        /// <param name="itemSelectionChangedAction">The item selection changed action.</param>
        public MultiChoiceOption(MultiChoiceOptionType choiceType, T item, Action itemSelectionChangedAction)
        {
            ChoiceType = choiceType;
            Item = item;

            _itemSelectionChangedAction = itemSelectionChangedAction;
        }


        /// <summary>
        /// Sets the is selected.
        /// </summary>
        /// <param name="isSelected">if set to <c>true</c> [is selected].</param>
        /// <param name="notifySelectionChanged">if set to <c>true</c> [notify selection changed].</param>
        public void SetIsSelected(bool isSelected, bool notifySelectionChanged)
        {
            // Setting the current value again does nothing: no callback and no change
            // notification.
            if (_isSelected == isSelected)
                return;
            _isSelected = isSelected;

            // Callers pass false to change selection without running the callback, for example
            // when setting several options in bulk.
            if (notifySelectionChanged)
            {
                if (_itemSelectionChangedAction != null)
                    _itemSelectionChangedAction();
            }
            RaisePropertyChanged("IsSelected");
        }

    }
}
