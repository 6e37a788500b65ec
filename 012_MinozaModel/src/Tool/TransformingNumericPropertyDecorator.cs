using System;
using System.Collections.Generic;
using System.ComponentModel;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Tool
{
  /// <summary>
  /// Provides a convenient class to modify the <see cref="INumericProperty{T}.Value"/> of an existing
  /// <see cref="INumericProperty{T}"/> without changing the <see cref="INumericProperty{T}.Value"/> of the original
  /// object. The modification calculated when the <see cref="INumericProperty{T}.Value"/> is getting read. Any other
  /// values apart of the <see cref="INumericProperty{T}.Value"/> does not modified.
  /// </summary>
  /// <typeparam name="T">Type of the numeric property.</typeparam>
  internal class TransformingNumericPropertyDecorator<T> : INumericProperty<T>
  {
    private readonly INumericProperty<T> _internalNumericProperty;
    private readonly Func<T, T> _getTransform;
    private readonly Func<T, T> _setTransform;
    private readonly PropertyChangedLockable _lockable;

    /// <inheritdoc />

    public event PropertyChangedEventHandler PropertyChanged
    {
      add => _lockable.PropertyChanged += value;
      remove => _lockable.PropertyChanged -= value;
    }

    /// <inheritdoc />
    public Color Color => _internalNumericProperty.Color;

    /// <inheritdoc />
    public bool IsAvailable => _internalNumericProperty.IsAvailable;

    /// <inheritdoc />
    public bool IsReadOnly => _internalNumericProperty.IsReadOnly;

    /// <inheritdoc />
    public T Value
    {
      get => _getTransform(_internalNumericProperty.Value);
      set { if (_setTransform != null) _internalNumericProperty.Value = _setTransform(value); }
    }

    /// <inheritdoc />
    public T Minimum => _getTransform(_internalNumericProperty.Minimum);

    /// <inheritdoc />
    public T Maximum => _getTransform(_internalNumericProperty.Maximum);

    /// <inheritdoc />
    public int DecimalDigits => _internalNumericProperty.DecimalDigits;

    /// <inheritdoc />
    public UnitType Unit
    {
      get => _internalNumericProperty.Unit;
      set => _internalNumericProperty.Unit = value;
    }

    /// <inheritdoc />
    public T Increment
    {
      get => _internalNumericProperty.Increment;
      set => _internalNumericProperty.Increment = value;
    }

    /// <inheritdoc />
    public IReadOnlyList<T> Increments => _internalNumericProperty.Increments;

    /// <inheritdoc />
    public IChoiceProperty<T> IncrementsChoice => _internalNumericProperty.IncrementsChoice;

    /// <inheritdoc />
    IReadOnlyChoiceProperty<T> IReadOnlyNumericProperty<T>.IncrementsChoice => IncrementsChoice;

    /// <summary>
    /// Default constructor. It receives a <paramref name="getTransform"/> function that transforms the original
    /// <see cref="INumericProperty{T}.Value"/> of the <see cref="internalNumericProperty"/> during the
    /// <see cref="INumericProperty{T}.Value"/> getting.
    /// </summary>
    /// <param name="internalNumericProperty">The encapsulated <see cref="INumericProperty{T}"/>. This property
    /// containing the original value later to be modified.</param>
    /// <param name="getTransform">The function that transformations the <see cref="INumericProperty{T}.Value"/> during
    /// getting.</param>
    /// <remarks>The transformations is applied only during the getting of the <see cref="INumericProperty{T}.Value"/>.
    /// The setting modification is not supported, therefore the original value in the
    /// <see cref="INumericProperty{T}.Value"/> of the <see cref="internalNumericProperty"/>will not be changed.
    /// </remarks>
    public TransformingNumericPropertyDecorator(INumericProperty<T> internalNumericProperty, Func<T, T> getTransform)
      : this(internalNumericProperty, getTransform, null, null)
    {
    }

    /// <summary>
    /// Default constructor. It receives a <paramref name="getTransform"/> function that transforms the original
    /// <see cref="INumericProperty{T}.Value"/> of the <see cref="internalNumericProperty"/> during the
    /// <see cref="INumericProperty{T}.Value"/> getting.
    /// </summary>
    /// <param name="internalNumericProperty">The encapsulated <see cref="INumericProperty{T}"/>. This property
    /// containing the original value later to be modified.</param>
    /// <param name="getTransform">The function that transformations the <see cref="INumericProperty{T}.Value"/> during
    /// getting.</param>
    /// <param name="notificationLock">Notification lock</param>
    /// <remarks>The transformations is applied only during the getting of the <see cref="INumericProperty{T}.Value"/>.
    /// The setting modification is not supported, therefore the original value in the
    /// <see cref="INumericProperty{T}.Value"/> of the <see cref="internalNumericProperty"/>will not be changed.
    /// </remarks>
    public TransformingNumericPropertyDecorator(INumericProperty<T> internalNumericProperty, Func<T, T> getTransform, INotificationLock notificationLock)
      : this(internalNumericProperty, getTransform, null, notificationLock)
    {
    }

    /// <summary>
    /// Default constructor. It receives a <paramref name="getTransform"/> function that transforms the original
    /// <see cref="INumericProperty{T}.Value"/> of the <see cref="internalNumericProperty"/> during the
    /// <see cref="INumericProperty{T}.Value"/> getting. If also receives a <paramref name="setTransform"/> function
    /// that can transforms backwards the <see cref="INumericProperty{T}.Value"/> into the original value during the
    /// <see cref="INumericProperty{T}.Value"/> setting.
    /// </summary>
    /// <param name="internalNumericProperty">The encapsulated <see cref="INumericProperty{T}"/>. This property
    /// containing the original value later to be modified.</param>
    /// <param name="getTransform">The function that transformations the <see cref="INumericProperty{T}.Value"/> during
    /// getting.</param>
    /// <param name="setTransform">The function that transformations the <see cref="INumericProperty{T}.Value"/> during
    /// setting. It reversal the <paramref name="getTransform"/>.</param>
    /// <remarks>In this approach the transformation is applied symmetrical on both. During the
    /// <see cref="INumericProperty{T}.Value"/> getting and <see cref="INumericProperty{T}.Value"/> the original value
    /// will not be changed.</remarks>
    public TransformingNumericPropertyDecorator(INumericProperty<T> internalNumericProperty, Func<T, T> getTransform,
      Func<T, T> setTransform)
      : this(internalNumericProperty, getTransform, setTransform, null)
    {
    }

    /// <summary>
    /// Default constructor. It receives a <paramref name="getTransform"/> function that transforms the original
    /// <see cref="INumericProperty{T}.Value"/> of the <see cref="internalNumericProperty"/> during the
    /// <see cref="INumericProperty{T}.Value"/> getting. If also receives a <paramref name="setTransform"/> function
    /// that can transforms backwards the <see cref="INumericProperty{T}.Value"/> into the original value during the
    /// <see cref="INumericProperty{T}.Value"/> setting.
    /// </summary>
    /// <param name="internalNumericProperty">The encapsulated <see cref="INumericProperty{T}"/>. This property
    /// containing the original value later to be modified.</param>
    /// <param name="getTransform">The function that transformations the <see cref="INumericProperty{T}.Value"/> during
    /// getting.</param>
    /// <param name="setTransform">The function that transformations the <see cref="INumericProperty{T}.Value"/> during
    /// setting. It reversal the <paramref name="getTransform"/>.</param>
    /// <param name="notificationLock">Notification lock</param>
    /// <remarks>In this approach the transformation is applied symmetrical on both. During the
    /// <see cref="INumericProperty{T}.Value"/> getting and <see cref="INumericProperty{T}.Value"/> the original value
    /// will not be changed.</remarks>
    public TransformingNumericPropertyDecorator(INumericProperty<T> internalNumericProperty, Func<T, T> getTransform,
      Func<T, T> setTransform, INotificationLock notificationLock)
    {
      // The lockable is created first so that an event raised by the wrapped property during
      // subscription below already has somewhere to go.
      _lockable = new PropertyChangedLockable(this, notificationLock);
      _internalNumericProperty = internalNumericProperty;
      _getTransform = getTransform;
      // Without a set transform writes are not supported and leave the wrapped value unchanged.
      _setTransform = setTransform;

      // Every change of the wrapped property is re-raised with the same event arguments, so
      // listeners on this decorator see Value, Minimum and the others change whenever the source
      // does.
      _internalNumericProperty.PropertyChanged += OnSourceValuePropertyChanged;
    }

    /// <inheritdoc />
    public void Dispose()
    {
      // Dispose only unhooks from the wrapped property; it does not dispose it, because the
      // wrapped property is owned by whoever passed it in.
      _internalNumericProperty.PropertyChanged -= OnSourceValuePropertyChanged;
    }

    /// <inheritdoc />
    public void IncrementValue(int delta = 1)
    {
      // Increment and decrement act on the wrapped value directly and bypass the set transform, so
      // the step is taken in original units.
      _internalNumericProperty.IncrementValue(delta);
    }

    /// <inheritdoc />
    public void DecrementValue(int delta = 1)
    {
      _internalNumericProperty.DecrementValue(delta);
    }

    /// <summary>
    /// Forces the property value changed event even if the underlying object's value does not changed.
    /// </summary>
    public void NotifyValueChanged()
    {
      // Needed when the transform's inputs change while the source value stays the same; otherwise
      // bound views would keep showing the old transformed value.
      RaisePropertyChanged(nameof(Value));
    }

    private void OnSourceValuePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      RaisePropertyChanged(e);
    }

    private void RaisePropertyChanged(string propertyName)
    {
      RaisePropertyChanged(new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// All events pass through the lockable, so a notification lock given to the constructor can
    /// hold them back.
    /// </summary>
    private void RaisePropertyChanged(PropertyChangedEventArgs propertyChangedEventArgs)
    {
      _lockable.RaisePropertyChanged(propertyChangedEventArgs);
    }
  }
}
