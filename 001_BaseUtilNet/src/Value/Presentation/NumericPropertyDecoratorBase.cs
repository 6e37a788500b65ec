/*
 * Base for decorators around an INumericProperty<T>: each member forwards to the wrapped property,
 * and the virtual ones let subclasses change limits, formatting, unit or value handling. The
 * IncrementsChoice seen through IReadOnlyNumericProperty<T> is routed through the virtual
 * IncrementsChoice, so one override covers both views. The wrapped property's PropertyChanged is
 * re-raised with the decorator as sender from construction until Dispose(true) detaches the
 * handler. Dispose does not dispose the wrapped property.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BaseUtil.Net.Value.Presentation
{
    /// <summary>
    /// Wrapper class. Exposes the delegated numeric property as a decorator.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class NumericPropertyDecoratorBase<T> : INumericProperty<T>
        where T : IComparable
    {
        /// <summary>
        /// Delegated numeric property.
        /// </summary>
        private readonly INumericProperty<T> _decoratedNumericProperty;

        #region IChoosableValue implementation; INumericProperty<T> implementation

        /// <inheritdoc />
        public virtual Color Color => _decoratedNumericProperty.Color;

        /// <inheritdoc />
        public virtual int DecimalDigits => _decoratedNumericProperty.DecimalDigits;

        /// <inheritdoc />
        public T Increment
        {
            // Increment can be set through the decorator but is not virtual, so a write always
            // reaches the wrapped property unchanged.
            get => _decoratedNumericProperty.Increment;
            set => _decoratedNumericProperty.Increment = value;
        }

        /// <inheritdoc />
        public IReadOnlyList<T> Increments => _decoratedNumericProperty.Increments;

        /// <inheritdoc />
        public virtual IChoiceProperty<T> IncrementsChoice => _decoratedNumericProperty.IncrementsChoice;

        /// <inheritdoc />
        IReadOnlyChoiceProperty<T> IReadOnlyNumericProperty<T>.IncrementsChoice => IncrementsChoice;

        /// <inheritdoc />
        public bool IsAvailable => _decoratedNumericProperty.IsAvailable;

        /// <inheritdoc />
        public virtual bool IsReadOnly => _decoratedNumericProperty.IsReadOnly;

        /// <inheritdoc />
        public virtual T Maximum => _decoratedNumericProperty.Maximum;

        /// <inheritdoc />
        public virtual T Minimum => _decoratedNumericProperty.Minimum;

        /// <inheritdoc />
        public virtual UnitType Unit
        {
            // Unit is virtual with a setter, so a subclass can intercept unit changes before they
            // reach the wrapped property; the base passes them on as they are.
            get => _decoratedNumericProperty.Unit;
            set => _decoratedNumericProperty.Unit = value;
        }

        /// <inheritdoc />
        public virtual T Value
        {
            // Reads and writes go straight through, so a subclass that must adjust values on the
            // way in or out overrides this.
            get => _decoratedNumericProperty.Value;
            set => _decoratedNumericProperty.Value = value;
        }

        #endregion // IChoosableValue implementation; INumericProperty<T> implementation

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Constructs a <see cref="NumericPropertyDecoratorBase{T}"/> object.
        /// </summary>
        /// <param name="decoratedNumericProperty"></param>
        protected NumericPropertyDecoratorBase(INumericProperty<T> decoratedNumericProperty)
        {
            // A null wrapped property is rejected here, since no member checks it later.
            if (decoratedNumericProperty == null)
                throw new ArgumentNullException(nameof(decoratedNumericProperty));
            _decoratedNumericProperty = decoratedNumericProperty;
            _decoratedNumericProperty.PropertyChanged += OnDecoratedNumericPropertyChanged;
        }

        /// <inheritdoc />
        public virtual void DecrementValue(int delta = 1) => _decoratedNumericProperty.DecrementValue(delta);

        /// <inheritdoc />
        public virtual void IncrementValue(int delta = 1) => _decoratedNumericProperty.IncrementValue(delta);

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Dispose(false) does nothing here; derived overrides need to call this base method
            // for the handler to be detached.
            if (disposing)
            {
                #region Detach event handlers

                _decoratedNumericProperty.PropertyChanged -= OnDecoratedNumericPropertyChanged;

                #endregion // Detach event handlers
            }
        }

        /// <summary>
        /// Forwards the <see cref="INotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OnDecoratedNumericPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every notification is forwarded with its original property name, and a subclass can
            // override this to filter or add notifications.
            PropertyChanged?.Invoke(this, e);
        }
    }
}
