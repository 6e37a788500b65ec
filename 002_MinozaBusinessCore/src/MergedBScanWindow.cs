/*
 * Keeps the on/off state and the first/last context range of a merged B-scan window for one group,
 * and raises an event whenever availability, the enabled flag or the range changes. Availability
 * is recomputed from the inspection type and the formation type read through the accessors; the
 * window is usable only for one-line scans with linear, sectorial, compound or
 * total-focusing-method formation. Losing availability also switches the window off, and the
 * enabled flag cannot be turned on while the window is unavailable. The range setters clip into
 * the context collection's bounds and keep first at or below last, while setup restoration and
 * formation changes write the range directly.
 */
using Minoza.BusinessCore.Setup;
using Minoza.Model.Inspection;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration;
using System;

namespace Minoza.BusinessCore
{
    internal sealed class MergedBScanWindow : IEditableMergedBScanWindow
    {
        #region Private Fields

        private readonly IContextCollection _contextCollection;
        private readonly Func<InspectionType> _inspectionTypeAccessor;
        private readonly Func<FormationType> _formationTypeAccessor;

        private bool _isAvailable;
        private bool _isEnabled;
        private int _firstContextId;
        private int _lastContextId;

        #endregion Private Fields

        #region Public Events

        public event Action<bool> IsAvailableChanged;
        public event Action<bool> IsEnabledChanged;
        public event Action<(int firstId, int lastId)> ContextRangeChanged;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Only available for contact and immersion conventional inspection types
        /// </summary>
        public bool IsAvailable
        {
            get => _isAvailable;
            private set
            {
                if(value == _isAvailable)
                {
                    return;
                }

                // Disabling runs before _isAvailable is cleared, because the IsEnabled setter
                // ignores any change once IsAvailable is false; in the other order the window
                // would stay enabled while unavailable and IsEnabledChanged would not fire.
                if(!value)
                {
                    IsEnabled = false;
                }

                _isAvailable = value;
                IsAvailableChanged?.Invoke(value);
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                // Requests made while unavailable are dropped without an event.
                if(value == _isEnabled || !IsAvailable)
                {
                    return;
                }

                _isEnabled = value;
                IsEnabledChanged?.Invoke(value);
            }
        }

        public bool IsIndicatorVisible => IsAvailable && IsEnabled;

        public int FirstContextId
        {
            get => _firstContextId;
            set
            {
                if(value == _firstContextId)
                {
                    return;
                }

                // The check above compares the unclipped value, so a value that clips to the
                // current one still raises ContextRangeChanged. Example with contexts 0 to 10,
                // first 2 and last 5: setting 7 gives first 7 and last Clip(5, 7, 10) = 7; setting
                // 15 gives first 10 and last 10.
                _firstContextId = BaseUtil.Net.Math.Clipping.Clip(value, (int)_contextCollection.FirstContextId, (int)_contextCollection.LastContextId);
                _lastContextId = BaseUtil.Net.Math.Clipping.Clip(_lastContextId, _firstContextId, (int)_contextCollection.LastContextId);

                NotifyContextRangeChanged();
            }
        }

        public int LastContextId
        {
            get => _lastContextId;
            set
            {
                if(value == _lastContextId)
                {
                    return;
                }

                // Mirror of FirstContextId: the new last is clipped into the collection, then
                // first is pulled down to it. With contexts 0 to 10, first 6 and last 8, setting 3
                // gives last 3 and first Clip(6, 0, 3) = 3.
                _lastContextId = BaseUtil.Net.Math.Clipping.Clip(value, (int)_contextCollection.FirstContextId, (int)_contextCollection.LastContextId);
                _firstContextId = BaseUtil.Net.Math.Clipping.Clip(_firstContextId, (int)_contextCollection.FirstContextId, _lastContextId);

                NotifyContextRangeChanged();
            }
        }

        #endregion Public Properties

        public MergedBScanWindow(IContextCollection contextCollection, Func<FormationType> formationTypeAccessor, Func<InspectionType> inspectionTypeAccessor)
        {
            _contextCollection = contextCollection ?? throw new ArgumentNullException(nameof(contextCollection));
            _inspectionTypeAccessor = inspectionTypeAccessor ?? throw new ArgumentNullException(nameof(inspectionTypeAccessor));
            _formationTypeAccessor = formationTypeAccessor ?? throw new ArgumentNullException(nameof(formationTypeAccessor));

            // Starts out covering the whole context collection.
            UpdateContextRange((int)_contextCollection.FirstContextId, (int)_contextCollection.LastContextId, notifyContextRangeChanged: true);

            UpdateAvailability(IsInspectionTypeSupported());
        }

        #region Public Methods

        public void ApplySetup(MergedBScanWindowSetup setup, InspectionType inspectionType)
        {
            if(setup == null)
            {
                return;
            }

            // Assigns the field directly, so no IsEnabledChanged fires and the flag is restored
            // even if the window is currently unavailable; UpdateAvailability below then clears it
            // if availability goes from true to false. Availability here uses the passed
            // inspection type, not the accessor.
            _isEnabled = setup.IsEnabled;
            UpdateContextRange(setup.FirstContextId, setup.LastContextId, notifyContextRangeChanged: true);

            UpdateAvailability(inspectionType == InspectionType.OneLineScan);
        }

        public MergedBScanWindowSetup ExtractSetup()
        {
            return new MergedBScanWindowSetup
            {
                IsEnabled = _isEnabled,
                FirstContextId = _firstContextId,
                LastContextId = _lastContextId
            };
        }

        /// <summary>
        /// Any previously chosen range is discarded and replaced by the full context collection,
        /// then availability is rechecked against the new formation type.
        /// </summary>
        public void OnBeamFormationChanged(bool notifyContextRangeChanged = true)
        {
            InitializeContextRangeToEntireFormation(notifyContextRangeChanged);
            UpdateAvailability(IsInspectionTypeSupported());
        }

        public void OnInspectionTypeChanged()
        {
            UpdateAvailability(IsInspectionTypeSupported());
        }

        public void NotifyContextRangeChanged()
        {
            ContextRangeChanged?.Invoke((FirstContextId, LastContextId));
        }

        #endregion Public Methods

        private void InitializeContextRangeToEntireFormation(bool notifyContextRangeChanged)
        {
            UpdateContextRange((int)_contextCollection.FirstContextId, (int)_contextCollection.LastContextId, notifyContextRangeChanged);
        }

        /// <summary>
        /// Stores the values as given, without the clipping the property setters apply.
        /// </summary>
        private void UpdateContextRange(int firstContextId, int lastContextId, bool notifyContextRangeChanged)
        {
            _firstContextId = firstContextId;
            _lastContextId = lastContextId;

            if(notifyContextRangeChanged)
            {
                NotifyContextRangeChanged();
            }
        }

        #region Private Methods (Availability)

        private bool IsInspectionTypeSupported()
        {
            return _inspectionTypeAccessor() == InspectionType.OneLineScan;
        }

        private bool IsFormationTypeSupported()
        {
            FormationType formationType = _formationTypeAccessor();
            return formationType == FormationType.Linear ||
                   formationType == FormationType.Sectorial ||
                   formationType == FormationType.Compound ||
                   formationType == FormationType.TotalFocusingMethod;
        }

        private void UpdateAvailability(bool isInspectionTypeSupported)
        {
            IsAvailable = isInspectionTypeSupported && IsFormationTypeSupported();
        }

        #endregion Private Methods (Availability)
    }
}
