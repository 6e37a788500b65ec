/*
 * Wraps a numeric property as a live reading whose value, background color and status follow a
 * reading accessor. When the accessor raises ReadingSourceChanged, the new reading is fetched and
 * written into the wrapped property and the two read-only side properties. That update is either
 * queued on the dispatcher of the constructing thread or applied at once, depending on
 * DispatchToMainThread. A lock shared by the event handler and Dispose keeps any update from being
 * queued after disposal. Disposal releases the accessor, the wrapped property and the notification
 * lock handed in.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display.Colors;
using Minoza.Model.Playback;
using Minoza.Model.Reading.Accessor;
using Minoza.Model.Tool;

namespace Minoza.Model.Reading
{
    internal class ActiveReading : NumericPropertyDecoratorBase<double>, IInternalReading
    {
        /// <summary>
        /// Set under _lock in Dispose and checked twice: before queuing an update, and again when
        /// the queued UpdateValue runs, which can be after disposal.
        /// </summary>
        private bool _disposed;
        private readonly NumericProperty<double> _decoratedNumericProperty;
        private readonly SimpleValueProperty<string> _caption;
        private readonly SimpleValueProperty<Color> _backgroundColor;
        private readonly SimpleValueProperty<ReadingStatus> _status;
        private readonly NotificationLock _notificationLock;
        private ReadingStatus _statusValue;

        public ReadingType Type { get; }
        public IValueProperty<Color> BackgroundColor => _backgroundColor;
        public IValueProperty<string> Caption => _caption;
        public IValueProperty<ReadingStatus> Status => _status;
        public PlaybackType PlaybackType { get; }
        public ReadingAccessor Accessor { get; }
        public IReadOnlyList<ReadingDescriptor> ReadingDescriptors { get; }
        public bool IsReadingAvailable { get; }
        public double SourceValue => _decoratedNumericProperty.BoundedValue.Value;
        public UnitType SourceUnit => _decoratedNumericProperty.BoundedValue.Unit;

        /// <summary>
        /// Keeps the disposed check in OnReadingSourceChanged and the unsubscribe in Dispose from
        /// interleaving across threads.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// This is the dispatcher of whichever thread runs the constructor, so the reading must be
        /// built on the thread that should receive dispatched updates.
        /// </summary>
        private readonly System.Windows.Threading.Dispatcher _mainThreadDispatcher;
        private Color _backgroundColorValue = UltrasoundColors.Transparent;
        /// <summary>
        /// When false, UpdateValue runs synchronously on the thread raising ReadingSourceChanged,
        /// and only UpdateValue's own disposed check applies.
        /// </summary>
        public bool DispatchToMainThread { get; set; } = true;

        public ActiveReading(
            ReadingAccessor accessor, ReadingType type, string caption, IReadOnlyList<ReadingDescriptor> readingDescriptors, bool isReadingAvailable,
            NumericProperty<double> numericProperty, NotificationLock readingLock, PlaybackType playbackType)
            : base(numericProperty)
        {
            if (accessor == null)
            {
                throw new ArgumentNullException(nameof(accessor));
            }

            if (caption == null)
            {
                throw new ArgumentNullException(nameof(caption));
            }

            if (readingLock == null)
            {
                throw new ArgumentNullException(nameof(readingLock));
            }

            readingDescriptors.ThrowIfNull(nameof(readingDescriptors));

            _mainThreadDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            _notificationLock = readingLock;
            _decoratedNumericProperty = numericProperty;
            Accessor = accessor;
            Type = type;
            _caption = PropertiesUtils.CreateSimpleValueProperty(caption);
            ReadingDescriptors = readingDescriptors;
            IsReadingAvailable = isReadingAvailable;
            PlaybackType = playbackType;
            _backgroundColor = CreateBackgroundColorProperty();
            // Status is seeded from the accessor so its getter starts with a real value, whereas
            // the color stays transparent until the first source change.
            _statusValue = accessor.GetReadingValue().Status;
            _status = CreateStatusProperty();
            // Subscribed last, so a change cannot reach UpdateValue before every property it
            // writes exists.
            Accessor.ReadingSourceChanged += OnReadingSourceChanged;
        }

        /// <summary>
        /// The accessor, wrapped property and notification lock are owned here and disposed with
        /// this reading, so callers must not reuse them afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                lock (_lock)
                {
                    _disposed = true;
                    Accessor.ReadingSourceChanged -= OnReadingSourceChanged;
                    Accessor.Dispose();
                    _decoratedNumericProperty?.Dispose();
                    _notificationLock.Dispose();
                }
            }
        }

        private void OnReadingSourceChanged(object sender, EventArgs e)
        {
            if (DispatchToMainThread)
            {
                lock (_lock)
                {
                    if (_disposed)
                    {
                        return;
                    }
                    // BeginInvoke queues UpdateValue asynchronously at Normal priority, and the
                    // handler returns without waiting for it.
                    _mainThreadDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(UpdateValue));
                }
            }
            else
            {
                UpdateValue();
            }
        }

        private void SetBackgroundColor(Color color)
        {
            SetBackgroundColor(color, false);
        }

        /// <summary>
        /// An equal color returns early, so a repeated value raises no change notification. The
        /// one-argument overload, used as the property setter, never notifies.
        /// </summary>
        private void SetBackgroundColor(Color color, bool notify)
        {
            if (_backgroundColorValue.Equals(color))
            {
                return;
            }

            _backgroundColorValue = color;

            if (notify)
            {
                _backgroundColor.NotifyValuePropertyChanged();
            }
        }

        private SimpleValueProperty<Color> CreateBackgroundColorProperty()
        {
            Func<Color> valueGetter = () => _backgroundColorValue;
            Action<Color> valueSetter = SetBackgroundColor;
            Func<bool> isReadonly = () => true;
            return new SimpleValueProperty<Color>(valueGetter, valueSetter, isReadonly, UnitType.None);
        }

        private void SetStatus(ReadingStatus status)
        {
            SetStatus(status, false);
        }

        /// <summary>
        /// Same rule as the color: an unchanged status returns early and raises no notification.
        /// </summary>
        private void SetStatus(ReadingStatus status, bool notify)
        {
            if (_statusValue == status)
            {
                return;
            }

            _statusValue = status;

            if (notify)
            {
                _status.NotifyValuePropertyChanged();
            }
        }

        private SimpleValueProperty<ReadingStatus> CreateStatusProperty()
        {
            Func<ReadingStatus> valueGetter = () => _statusValue;
            Action<ReadingStatus> valueSetter = SetStatus;
            Func<bool> isReadonly = () => true;
            return new SimpleValueProperty<ReadingStatus>(valueGetter, valueSetter, isReadonly, UnitType.None);
        }

        /// <summary>
        /// The accessor is read once, then the numeric value, color and status are written inside
        /// one scope of the notification lock. Example: if only the status changed, the color
        /// setter returns early and only the status property notifies.
        /// </summary>
        private void UpdateValue()
        {
            if (_disposed)
            {
                return;
            }
            var readingValue = Accessor.GetReadingValue();
            using (_notificationLock.GetLockedScope())
            {
                _decoratedNumericProperty.BoundedValue.Value = readingValue.Value;
                SetBackgroundColor(readingValue.BackgroundColor, true);
                SetStatus(readingValue.Status, true);
            }
        }
    }
}
