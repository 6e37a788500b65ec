/*
 * Shows an existing choice property through a converter, so a choice over source values is read
 * and set as destination values. Reads of Value pass the source's selection through ConvertBack,
 * and writes hand Convert's result to the source. Selection moves, flags, unit, color and debug
 * data go straight to the source. The available values are a synchronized list that maps the
 * source's list, and a trigger re-points that list when the source reports a new AvailableValues.
 * Source PropertyChanged events are raised again with this object as sender.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Utilities;

namespace BaseUtil.Net.Value.Presentation
{
    public class ChoicePropertyConverter<TSource, TDestination> : IChoiceProperty<TDestination>, IDisposable
    {
        private readonly IConverter<TDestination, TSource> _converter;
        private IChoiceProperty<TSource> _source;
        private SynchronizedObservableReadOnlyList<TDestination, TSource> _convertedAvailableItems;
        private PropertyChangeActionTrigger _availableValuesTrigger;

        public event PropertyChangedEventHandler PropertyChanged;

        public TDestination Value
        {
            get => _converter.ConvertBack(_source.Value);
            set => _source.Value = _converter.Convert(value);
        }


        public IObservableReadOnlyList<TDestination> AvailableValues => _convertedAvailableItems;

        public Unit.UnitType Unit => _source.Unit;

        public bool IsEmpty => _source.IsEmpty;

        /// <summary>
        /// Forwards the source's IsNull, and is true after Dispose, which clears the source; every
        /// other member then throws on access.
        /// </summary>
        public bool IsNull => _source?.IsNull ?? true;

        public Color Color => _source.Color;

        public bool IsAvailable => _source.IsAvailable;

        public bool IsReadOnly => _source.IsReadOnly;

        public DebugInformation DebugInformation
        {
            get => _source.DebugInformation;
            set => _source.DebugInformation = value;
        }

        public ChoicePropertyConverter(IConverter<TDestination, TSource> converter, IChoiceProperty<TSource> source)
        {
            // Only the converter is checked; the source is used a few lines below, so a null
            // source fails there with a NullReferenceException.
            converter.ThrowIfNull(nameof(converter));
            _converter = converter;
            _source = source;
            _convertedAvailableItems = new SynchronizedObservableReadOnlyList<TDestination, TSource>(_source.AvailableValues, converter);
            // nameof on the generic interface yields just "AvailableValues", so the trigger
            // watches that property name on the source whatever TDestination is.
            _availableValuesTrigger = new PropertyChangeActionTrigger(_source, nameof(IChoiceProperty<TDestination>.AvailableValues),
                OnChoiceAvailableValuesChanged);

            _source.PropertyChanged += OnSourcePropertyChanged;
        }

        public void SelectNext()
        {
            _source.SelectNext();
        }

        public void SelectPrevious()
        {
            _source.SelectPrevious();
        }

        public void SelectFirst()
        {
            _source.SelectFirst();
        }

        public void SelectLast()
        {
            _source.SelectLast();
        }

        public void Dispose()
        {
            // Unsubscribing before clearing the reference stops later source events from reaching
            // this object; the null checks make a second Dispose call do nothing.
            if (_source != null)
            {
                _source.PropertyChanged -= OnSourcePropertyChanged;
                _source = null;
            }
            _availableValuesTrigger?.Dispose();
            _availableValuesTrigger = null;
            _convertedAvailableItems?.Dispose();
            _convertedAvailableItems = null;
        }

        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        private void OnChoiceAvailableValuesChanged(object obj)
        {
            UpdateSourceAvailableValues();
        }

        /// <summary>
        /// Points the synchronized list at the source's current AvailableValues instance, so a
        /// source that replaces its list rather than editing it still shows up converted.
        /// </summary>
        private void UpdateSourceAvailableValues()
        {
            _convertedAvailableItems.SetObservableList(_source.AvailableValues);
        }
    }
}
