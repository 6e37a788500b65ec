/*
 * Base for decorators around an IChoiceProperty<T>: every member reads from, writes to or calls
 * the wrapped property, and subclasses change behaviour by overriding the virtual members. The
 * constructor subscribes to the wrapped property's PropertyChanged and re-raises each notification
 * with the decorator as sender, so bindings to the decorator keep updating. Dispose(true) removes
 * that subscription again.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using System;
using System.ComponentModel;

namespace BaseUtil.Net.Value.Presentation
{
    /// <summary>
    /// Wrapper class. Exposes the delegated choice property as a decorator.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class ChoicePropertyDecoratorBase<T> : IChoiceProperty<T>
    {
        /// <summary>
        /// Delegated choice property.
        /// </summary>
        private readonly IChoiceProperty<T> _decoratedChoiceProperty;

        #region IChoosableProperty implementation

        /// <inheritdoc />
        public virtual IObservableReadOnlyList<T> AvailableValues => _decoratedChoiceProperty.AvailableValues;

        /// <inheritdoc />
        public virtual Color Color => _decoratedChoiceProperty.Color;
        /// <inheritdoc />
        public bool IsAvailable => _decoratedChoiceProperty.IsAvailable;

        /// <inheritdoc />
        public virtual bool IsEmpty => _decoratedChoiceProperty.IsEmpty;

        /// <inheritdoc />
        public bool IsNull => _decoratedChoiceProperty.IsNull;

        /// <inheritdoc />
        public virtual bool IsReadOnly => _decoratedChoiceProperty.IsReadOnly;

        /// <inheritdoc />
        public virtual UnitType Unit => _decoratedChoiceProperty.Unit;

        /// <inheritdoc />
        public virtual T Value
        {
            // A subclass overriding Value replaces both directions; the base just passes reads and
            // writes through to the wrapped property.
            get => _decoratedChoiceProperty.Value;
            set => _decoratedChoiceProperty.Value = value;
        }

        /// <inheritdoc />
        public DebugInformation DebugInformation
        {
            // Not virtual, like IsAvailable and IsNull, so every subclass exposes the wrapped
            // property's value here unchanged.
            get => _decoratedChoiceProperty.DebugInformation;
            set => _decoratedChoiceProperty.DebugInformation = value;
        }

        #endregion // IChoosableProperty implementation

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Constructs a <see cref="ChoicePropertyDecoratorBase{T}"/> object.
        /// </summary>
        /// <param name="decoratedChoiceProperty"></param>
        protected ChoicePropertyDecoratorBase(IChoiceProperty<T> decoratedChoiceProperty)
        {
            // A null argument is rejected at once, since every member dereferences the wrapped
            // property without further checks.
            if (decoratedChoiceProperty == null)
                throw new ArgumentNullException(nameof(decoratedChoiceProperty));

            _decoratedChoiceProperty = decoratedChoiceProperty;

            _decoratedChoiceProperty.PropertyChanged += OnDecoratedChoicePropertyChanged;
        }

        /// <inheritdoc />
        public virtual void SelectFirst() => _decoratedChoiceProperty.SelectFirst();

        /// <inheritdoc />
        public virtual void SelectLast() => _decoratedChoiceProperty.SelectLast();

        /// <inheritdoc />
        public virtual void SelectNext() => _decoratedChoiceProperty.SelectNext();

        /// <inheritdoc />
        public virtual void SelectPrevious() => _decoratedChoiceProperty.SelectPrevious();

        /// <inheritdoc />
        public void Dispose()
        {
            // Disposing only detaches the event handler; the wrapped property itself is not
            // disposed.
            Dispose(true);
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if(disposing)
            {
                #region Detach event handlers

                _decoratedChoiceProperty.PropertyChanged -= OnDecoratedChoicePropertyChanged;

                #endregion // Detach event handlers
            }
        }

        /// <summary>
        /// Forwards the <see cref="INotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OnDecoratedChoicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A subclass can override this to filter or translate notifications; the base forwards
            // every one with its original property name.
            PropertyChanged?.Invoke(this, e);
        }
    }
}
