using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Utilities;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Playback;
using Minoza.Model.Tool;

namespace Minoza.Model.Probe
{
    /// <summary>
    /// Object representing the mechanical settings.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The mechanical settings define mechanical properties of the probe: scan offset, index offset, 
    /// skew angle (<see cref="IProbePositioning.ScanOffset"/>, <see cref="IProbePositioning.IndexOffset"/>, 
    /// <see cref="IProbePositioning.Skew"/>). 
    /// </para>
    /// </remarks>
    public sealed class MechanicalSettings : IInternalMechanicalSettings, IMechanicalSettings, IDisposable
    {
        #region Fields

        private readonly ValueProperty<bool> _isProbeIndexAxisOriented;
        private readonly IPlaybackCommandManager _playbackCommandManager;
        private readonly NumericProperty<double> _skewAngle;
        private readonly NumericProperty<double> _scanOffset;
        private readonly NumericProperty<double> _indexOffset;
        private bool _hasReceiver;
        private readonly IProbePositioning _probePositioning;
        private readonly List<ProbeSkewAngle> _availableProbeSkewSelection;
        private ProbeSkewAngle _probeSkewSelectionValue;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the probe positioning.
        /// </summary>
        /// <value>The probe positioning.</value>
        public IProbePositioning ProbePositioning
        {
            get { return _probePositioning; }
        }

        /// <summary>
        /// Gets the skew angle.
        /// </summary>
        /// <value>The skew angle.</value>
        public INumericProperty<double> SkewAngle
        {
            get { return _skewAngle; }
        }

        /// <summary>
        /// Gets the scan offset.
        /// </summary>
        /// <value>The scan offset.</value>
        public INumericProperty<double> ScanOffset
        {
            get { return _scanOffset; }
        }

        /// <summary>
        /// Gets the index offset.
        /// </summary>
        /// <value>The index offset.</value>
        public INumericProperty<double> IndexOffset
        {
            get { return _indexOffset; }
        }

        /// <summary>
        /// Gets the IsProbeIndexAxisOriented flag.
        /// </summary>
        /// <value><c>true</c> if the probe index axis is oriented with the specimen index axis, <c>false</c> otherwise.</value>
        /// <remarks>This flag is needed to know if skew is applied onto the index or the scan axis.</remarks>
        public IValueProperty<bool> IsProbeIndexAxisOriented
        {
            get { return _isProbeIndexAxisOriented; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Sent when skewAngle has changed.
        /// </summary>
        public event EventHandler<SkewAngleChangedEventArgs> InternalSkewAngleChanged;

        /// <summary>
        /// Sent when skewAngle has changed.
        /// </summary>
        public event Action SkewAngleChanged;

        /// <summary>
        /// Called when the <see cref="ScanOffset"/> has been changed.
        /// </summary>
        public event PropertyChangedEventHandler ScanOffsetChanged;

        #endregion

        /// <summary>
        /// Gets the available probe skew angles.
        /// </summary>
        /// <value>Available probe skew angle selections.</value>
        public IEnumerable<ProbeSkewAngle> AvailableProbeSkew
        {
            get { return _availableProbeSkewSelection; }
        }

        /// <summary>
        /// Gets and sets the probe skew angle selection value.
        /// </summary>
        /// <value>Probe skew angle selection value.</value>
        public ProbeSkewAngle ProbeSkewSelection
        {
            get { return GetProbeSkewAngle(); }
            set { SetProbeSkewAngle(value, _probeSkewSelectionValue); }
        }

        /// <summary>
        /// Gets the IsReadOnly flag for the probe skew angle selection combobox.
        /// </summary>
        /// <value><c>true</c> if the combobox is set to read only, <c>false</c> otherwise.</value>
        public bool IsProbeSkewSelectionReadOnly
        {
            get { return SkewAngle.IsReadOnly; }
        }

        #region Constructors

        internal MechanicalSettings(IProbePositioning probePositioning, IPlaybackCommandManager playbackCommandManager)
        {
            _probePositioning = probePositioning;
            _playbackCommandManager = playbackCommandManager;

            _skewAngle = InitializeSkewAngle();
            _scanOffset = InitializeScanOffset();
            _indexOffset = InitializeIndexOffset();
            // The flag is read-only; it starts from the initial skew and is recomputed when the
            // skew value changes.
            _isProbeIndexAxisOriented = CreateIsProbeIndexAxisOrientedProperty(IsProbeIndexAxisOrientedForSkew(_skewAngle.Value));
            // The handler is attached after construction of the orientation flag, which it
            // updates, and it is detached first in Dispose.
            _skewAngle.PropertyChanged += OnSkewAngleChanged;
            InitializeProbeSkewSelection(out _availableProbeSkewSelection);
        }
        #endregion
        #region Public interface

        /// <summary>
        /// Updates the available probe skew angle selections for the probe skew angle selection combobox.
        /// </summary>
        /// <param name="includeAngles0And180">True if to add skew angle of 0 and 180 values to the available probe skew selection values.</param>
        public void ResetAvailableSkewAngles(bool includeAngles0And180)
        {
            // When 0 and 180 degree skews are not supported the list is left as built at
            // construction, holding only 90 and 270.
            if (!SkewUtils.IsSkew0Or180Supported())
                return;

            // The list is cleared and refilled in place rather than replaced, because
            // AvailableProbeSkew hands out this same instance and the field is readonly.
            _availableProbeSkewSelection.Clear();
            UpdateAvailableProbeSkewSelection(_availableProbeSkewSelection, includeAngles0And180);
        }

        #endregion

        #region Init methods

        private NumericProperty<double> InitializeSkewAngle()
        {
            var skewAngleProperty = CreateSkewAngleProperty(_probePositioning.Skew, InternalSetSkewAngle);
            skewAngleProperty.UpdateDebugInformation(GetType().FullName, "InitializeSkewAngle");
            return skewAngleProperty;
        }

        private NumericProperty<double> InitializeScanOffset()
        {
            var scanOffsetProperty = CreateOffsetProperty(_probePositioning.ScanOffset, InternalSetScanOffset);
            scanOffsetProperty.DebugInformation.DebugName = "ScanOffset";
            scanOffsetProperty.DebugInformation.NameSpace = GetType().FullName;
            return scanOffsetProperty;
        }

        private NumericProperty<double> InitializeIndexOffset()
        {
            var indexOffsetProperty = CreateOffsetProperty(_probePositioning.IndexOffset, InternalSetIndexOffset);
            indexOffsetProperty.DebugInformation.DebugName = "IndexOffset";
            indexOffsetProperty.DebugInformation.NameSpace = GetType().FullName;
            return indexOffsetProperty;
        }

        private void InternalSetSkewAngle(double skewAngle)
        {
            double oldSkewAngle = _probePositioning.Skew.Value;
            // The value arrives in the display unit of the property and is converted to the unit
            // of the underlying positioning before storing; the event still reports the new angle
            // in display units.
            _probePositioning.Skew.Value = UnitUtils.Convert(skewAngle, _skewAngle.Unit, _probePositioning.Skew.Unit);
            // The old angle is read before the write and in the positioning unit, so the two
            // angles in the event args may be in different units.
            InternalSkewAngleChanged?.Invoke(this, new SkewAngleChangedEventArgs(oldSkewAngle, skewAngle));
            // Replay runs after listeners have been told, so the display refreshes with the new
            // skew in place.
            _playbackCommandManager.PlayAtCurrentDataCursor();
        }

        private void InternalSetScanOffset(double scanOffset)
        {
            // Offsets change thickness mapping across the whole scan, so all minimum thickness
            // readings are replayed before the current cursor position.
            _probePositioning.ScanOffset.Value = UnitUtils.Convert(scanOffset, _scanOffset.Unit, _probePositioning.ScanOffset.Unit);
            _playbackCommandManager.PlayAllWithMinimumThicknessReadings();
            _playbackCommandManager.PlayAtCurrentDataCursor();
        }

        private void InternalSetIndexOffset(double indexOffset)
        {
            _probePositioning.IndexOffset.Value = UnitUtils.Convert(indexOffset, _indexOffset.Unit, _probePositioning.IndexOffset.Unit);
            _playbackCommandManager.PlayAllWithMinimumThicknessReadings();
            _playbackCommandManager.PlayAtCurrentDataCursor();
        }

        private static ValueProperty<bool> CreateIsProbeIndexAxisOrientedProperty(bool isProbeIndexAxisOrientedValue)
        {
            return PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<bool>().
                SetValue(isProbeIndexAxisOrientedValue).
                SetReadOnly(true).
                BuildResult("IsProbeIndexAxisOriented");
        }

        private void InitializeProbeSkewSelection(out List<ProbeSkewAngle> availableProbeSkewSelection)
        {
            // This runs after the skew property exists, since reading the selection goes through
            // SkewAngle and throws if the starting skew is not one of the enum angles.
            _probeSkewSelectionValue = GetProbeSkewAngle();
            availableProbeSkewSelection = new List<ProbeSkewAngle>();
            UpdateAvailableProbeSkewSelection(availableProbeSkewSelection);
        }

        #endregion

        #region IInternalMechanicalSettings implementation

        /// <summary>
        /// These setters write the positioning directly, bypassing unit conversion, replay and
        /// change events; callers must pass values in the positioning unit.
        /// </summary>
        public void SetIndexOffset(double value)
        {
            _probePositioning.IndexOffset.Value = value;
        }

        public void SetScanOffset(double value)
        {
            _probePositioning.ScanOffset.Value = value;
        }

        public void SetSkewAngle(double value)
        {
            _probePositioning.Skew.Value = value;
        }

        public void SetIsFormationTotalFocusingMethod(bool value)
        {
            UpdateProperties();
        }

        public void SetProbeAssemblyState(bool hasReceiver, bool isCentered)
        {
            _hasReceiver = hasReceiver;
            UpdateProperties();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Rebinding each property to the current positioning values refreshes them after the
        /// assembly state changes; with a receiver present skew and index offset become read-only
        /// while scan offset stays editable.
        /// </summary>
        private void UpdateProperties()
        {
            _skewAngle.BoundedValue = _probePositioning.Skew;
            _skewAngle.IsReadOnly = _hasReceiver;

            _scanOffset.BoundedValue = _probePositioning.ScanOffset;
            // Scan offset has no read-only toggle, so listeners are told explicitly that its value
            // may have changed.
            ScanOffsetChanged?.Invoke(this, new PropertyChangedEventArgs("Value"));

            _indexOffset.BoundedValue = _probePositioning.IndexOffset;
            _indexOffset.IsReadOnly = _hasReceiver;
        }

        private void OnSkewAngleChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the value itself recompute the orientation flag and raise
            // SkewAngleChanged; other property notifications such as read-only or bounds changes
            // are ignored.
            if (e.PropertyName != "Value")
            {
                return;
            }
            _isProbeIndexAxisOriented.SetValue(IsProbeIndexAxisOrientedForSkew(_skewAngle.Value));
            SkewAngleChanged?.Invoke();
        }

        /// <summary>
        /// The probe index axis counts as oriented when skew falls in [45, 135) or [225, 315),
        /// i.e. nearer 90 or 270 than 0 or 180. For example 90 and 260 give true, while 30, 135
        /// and 315 give false.
        /// </summary>
        private static bool IsProbeIndexAxisOrientedForSkew(double skewAngle)
        {
            return ((skewAngle >= 45) && (skewAngle < 135)) || ((skewAngle >= 225) && (skewAngle < 315));
        }

        private static NumericProperty<double> CreateSkewAngleProperty(IBoundedValue<double> sourceValue, Action<double> setValueAction)
        {
            var incrementPresetValues = new[] { 1.0, 10.0, 100.0 };
            var skewAngleProperty = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>().
                SetSourceValue(sourceValue).SetIncrementPreDefined(incrementPresetValues).SetDecimalDigits(1).
                SetDelegatedSetter(setValueAction).
                BuildResult("SkewAngle");
            // Ten degrees is chosen as the default step from the presets of 1, 10 and 100.
            skewAngleProperty.IncrementsChoice.Value = 10d;
            return skewAngleProperty;
        }

        private static NumericProperty<double> CreateOffsetProperty(IBoundedValue<double> sourceValue, Action<double> setValueAction)
        {
            var metricPresets = new[] { 0.01, 0.1, 1, 5 };
            var inchPresets = new[] { 0.001, 0.01, 0.05, 0.125 };
            var numericPropertyBuilder = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>().
                SetSourceValue(sourceValue).
                AddUnitParameters(UnitType.Millimeter, metricPresets, 1, 2).
                AddUnitParameters(UnitType.Inch, inchPresets, 0.125, 3).
                SetUnit(Units.Instance.DistanceUnitType.ChoiceValue).
                SetDelegatedSetter(setValueAction);
            return numericPropertyBuilder.BuildResult();
        }

        private static void UpdateAvailableProbeSkewSelection(ICollection<ProbeSkewAngle> availableProbeSkewSelection,
                                                              bool includeAngles0And180 = false)
        {
            // Entries are added in ascending angle order, 0, 90, 180, 270, with 0 and 180 only
            // when requested.
            if (includeAngles0And180)
                availableProbeSkewSelection.Add(ProbeSkewAngle.Skew0);
            availableProbeSkewSelection.Add(ProbeSkewAngle.Skew90);
            if (includeAngles0And180)
                availableProbeSkewSelection.Add(ProbeSkewAngle.Skew180);
            availableProbeSkewSelection.Add(ProbeSkewAngle.Skew270);
        }

        private ProbeSkewAngle GetProbeSkewAngle()
        {
            var probeSkewValue = SkewAngle.Value;
            foreach (var skew in GetAllProbeSkewAngles())
                if (Comparison.AreApproximatelyEqual(probeSkewValue, (int)skew))
                    return skew;

            // Any skew that is not approximately equal to one of the enum values throws, so
            // reading ProbeSkewSelection while SkewAngle holds an arbitrary angle such as 45 fails
            // rather than returning a default.
            throw new NotImplementedException(string.Format("Probe skew of {0} degrees is not supported.", probeSkewValue));
        }

        private static ProbeSkewAngle[] GetAllProbeSkewAngles()
        {
            return Enum.GetValues(typeof(ProbeSkewAngle)).Cast<ProbeSkewAngle>().ToArray();
        }

        private void SetProbeSkewAngle(ProbeSkewAngle newProbeSkewAngle, ProbeSkewAngle oldProbeSkewAngle)
        {
            // The old value passed in is the cached selection, which may be stale if the angle
            // was edited directly, so the call is a no-op only when SkewAngle already holds it.
            if (oldProbeSkewAngle == newProbeSkewAngle && Comparison.AreApproximatelyEqual(SkewAngle.Value, (int)newProbeSkewAngle)) return;
            // Selections outside the current list are silently ignored, so 0 and 180 can only be
            // chosen after ResetAvailableSkewAngles has included them.
            if (!_availableProbeSkewSelection.Contains(newProbeSkewAngle)) return;

            _probeSkewSelectionValue = newProbeSkewAngle;
            // Writing the value goes through the delegated setter, which converts units, raises
            // InternalSkewAngleChanged and replays data, and also triggers OnSkewAngleChanged;
            // SkewAngleChanged is therefore raised twice for one selection.
            SkewAngle.Value = (int)_probeSkewSelectionValue;

            SkewAngleChanged?.Invoke();
        }

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            _skewAngle.PropertyChanged -= OnSkewAngleChanged;

            _isProbeIndexAxisOriented.Dispose();

            _skewAngle?.Dispose();
            _scanOffset?.Dispose();
            _indexOffset?.Dispose();
        }

        #endregion
    }
}
