/*
 * Builds its own ChoiceProperty over a choice value and shows it through a converter, so a choice
 * kept as TValue is seen and set as TProperty. The inner property handles selection, flags, color,
 * read-only state and debug data. This class adds conversion on Value and a synchronized TProperty
 * list of the available values. That list is fed from the choice value's AvailableValues and
 * guarded by a NotificationLock derived from the inner property's lock. Inner PropertyChanged
 * events are raised again with this object as sender, and Dispose releases the inner property, the
 * list and the lock.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Value.Presentation
{
    public class ConvertibleChoiceProperty<TValue, TProperty> : IChoiceProperty<TProperty>, IDisposable
    {
        private readonly IConverter<TProperty, TValue> _converter;
        private readonly ChoiceProperty<TValue> _localChoiceProperty;
        private readonly SynchronizedObservableReadOnlyList<TProperty, TValue> _localObservableList;
        private readonly NotificationLock _notificationLock;

        public ConvertibleChoiceProperty(IChoiceValue<TValue> choiceValue,
            INotificationLock notificationLock, IConverter<TProperty, TValue> converter,
            [CallerMemberName] string callerName = null, IObservableValue<bool> externalReadOnly = null)
        {
            // Checked up front so Value and the synchronized list are never built without a
            // converter.
            if (converter == null)
                throw new ArgumentNullException(
                    string.Format("ChoiceProperty ctor : The converter \"{0}\" has to be non null. ", nameof(converter)));
            _converter = converter;
            // Must be built before the next line, because the NotificationLock property reads the
            // inner property's lock and this object's own lock is derived from it.
            _localChoiceProperty = new ChoiceProperty<TValue>(choiceValue, notificationLock, callerName, externalReadOnly);
            _notificationLock = new NotificationLock(NotificationLock);
            _localObservableList =
                new SynchronizedObservableReadOnlyList<TProperty, TValue>(choiceValue.AvailableValues, converter,
                    _notificationLock);

            _localChoiceProperty.PropertyChanged += OnLocalChoicePropertyPropertyChanged;
        }


        #region IChoiceProperty<TProperty> members

        public IChoiceValue<TValue> ChoiceValue
        {
            get => _localChoiceProperty.ChoiceValue;
            set
            {
                // The list source and the inner choice value change inside one locked scope, so
                // observers are not notified between the two swaps. A null value leaves the list
                // on its previous source but is still passed to the inner property.
                using (_notificationLock.GetLockedScope())
                {
                    if (value != null) _localObservableList.SetObservableList(value.AvailableValues);

                    _localChoiceProperty.ChoiceValue = value;
                }
            }
        }

        public UnitType Unit => _localChoiceProperty.Unit;

        public bool IsEmpty => _localChoiceProperty.IsEmpty;

        public bool IsNull => (_localChoiceProperty?.IsNull ?? true) || _converter == null;

        public void SelectNext()
        {
            _localChoiceProperty.SelectNext();
        }

        public void SelectPrevious()
        {
            _localChoiceProperty.SelectPrevious();
        }

        public void SelectFirst()
        {
            _localChoiceProperty.SelectFirst();
        }

        public void SelectLast()
        {
            _localChoiceProperty.SelectLast();
        }

        #endregion

        #region IValueAccessor<TProperty> members

        public TProperty Value
        {
            // Convert maps TProperty to TValue and ConvertBack maps TValue to TProperty, so reads
            // convert the inner selection back and writes convert before storing.
            get => _converter.ConvertBack(_localChoiceProperty.Value);
            set => _localChoiceProperty.Value = _converter.Convert(value);
        }

        #endregion
        #region IReadOnlyChoiceProperty<TProperty> members

        public IObservableReadOnlyList<TProperty> AvailableValues => _localObservableList;
        
        #endregion

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IReadOnlyValueProperty

        public Color Color
        {
            get => _localChoiceProperty.Color;
            set => _localChoiceProperty.Color = value;
        }

        public bool IsAvailable
        {
            get => _localChoiceProperty.IsAvailable;
            set => _localChoiceProperty.IsAvailable = value;
        }

        public bool IsReadOnly
        {
            get => _localChoiceProperty.IsReadOnly;
            set => _localChoiceProperty.IsReadOnly = value;
        }

        #endregion
        #region IReadOnlyPresenterProperty

        public DebugInformation DebugInformation
        {
            get => _localChoiceProperty.DebugInformation;
            set => _localChoiceProperty.DebugInformation = value;
        }

        #endregion

        #region IDisposable members

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Unhooks the forwarding handler before disposing the inner property, so none of its last
        /// events are raised again. The fields are readonly and never cleared, so each Dispose call
        /// repeats the same steps.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_localChoiceProperty != null)
                {
                    _localChoiceProperty.PropertyChanged -= OnLocalChoicePropertyPropertyChanged;
                    _localChoiceProperty.Dispose();
                }
                _localObservableList?.Dispose();
                _notificationLock?.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// Lock of the inner ChoiceProperty, used in the constructor as the parent of this object's
        /// own NotificationLock.
        /// </summary>
        internal INotificationLock NotificationLock => _localChoiceProperty.NotificationLock;

        private void OnLocalChoicePropertyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Forwards both names to the inner property; callerName is captured here, at the caller of
        /// this method, not inside the inner property.
        /// </summary>
        public void UpdateDebugInformation(string nameSpace = null, [CallerMemberName] string ownerName = null)
        {
            _localChoiceProperty.UpdateDebugInformation(nameSpace, ownerName);
        }
    }
}
