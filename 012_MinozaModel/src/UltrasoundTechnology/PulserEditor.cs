/*
 * Exposes the pulser voltage of the current group as two linked choice properties: the voltage,
 * and a peak-to-peak value whose choices are each available voltage doubled. The business
 * IPulserVoltage comes from the conventional technology when the current group is conventional
 * ultrasound, and from the phased-array technology otherwise. When the group selector's Value
 * changes, the source is chosen again. If the source changed, both properties get new choices and
 * raise change notifications. Both are read-only in Analysis state or when a DGS-calibrated group
 * exists under the rules in HasDgsCalibratedGroup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Tool;
using Minoza.BusinessCore.Connector;


namespace Minoza.Model.UltrasoundTechnology
{
    internal sealed class PulserEditor : IPulserEditor
    {
        #region IPulserEditor
        public IChoiceProperty<double> PulserVoltage { get { return _pulserVoltage; } }
        public IChoiceProperty<double> PulserPeakToPeakVoltages { get { return _pulserPeakToPeakVoltages; } }

        #endregion
        #region Constructor & Destructor

        /// <summary>
        /// The source voltage and the calibration flag must be set before the properties are
        /// created, because creation reads the available voltages immediately. GetPulserVoltage
        /// expects _groups to have a current group, and HasDgsCalibratedGroup expects the selector
        /// to have a Value.
        /// </summary>
        public PulserEditor(IReadOnlyChoiceProperty<IGroup> groupSelector,
                            IInternalGroups groups,
                            IPhasedArrayTechnology phasedArrayTechnology,
                            IConventionalTechnology conventionalTechnology,
                            State state)
        {
            _groupSelector = groupSelector;
            _phasedArrayTechnology = phasedArrayTechnology;
            _conventionalTechnology = conventionalTechnology;
            _state = state;
            _groups = groups;
            _businessPulserVoltage = GetPulserVoltage();
            UpdateHasDgsCalibratedGroup();

            _pulserVoltage = CreatePulserVoltage();
            _pulserPeakToPeakVoltages = CreatePeakToPeakPulserVoltage();

            _groupSelector.PropertyChanged += OnGroupSelectorPropertyChanged;
        }
        
        #endregion

        #region IDisposable implement

        public void Dispose()
        {
            _groupSelector.PropertyChanged -= OnGroupSelectorPropertyChanged;
        }
        #endregion

        #region private method

        private SimpleChoiceProperty<double> CreatePulserVoltage()
        {
            // The getter lambda reads _businessPulserVoltage on each call, so after a source swap
            // it follows the new object without being recreated. IsReadonly is passed as a method,
            // not as a fixed value.
            return new SimpleChoiceProperty<double>(() => _businessPulserVoltage.Value,
                                                    SetPulserVoltage,
                                                    _businessPulserVoltage.AvailablePulserVoltages,
                                                    IsReadonly,
                                                    UnitType.Voltage);
        }
        private SimpleChoiceProperty<double> CreatePeakToPeakPulserVoltage()
        {
            var peakToPeakAvailableValues = GetPeakToPeakAvailableValues();
            // The choice list is computed once here, and it is replaced only in
            // OnGroupSelectorPropertyChanged.
            return new SimpleChoiceProperty<double>(() => _businessPulserVoltage.PeakToPeakPulserVoltage,
                                                    SetPeakToPeakPulserVoltage,
                                                    peakToPeakAvailableValues,
                                                    IsReadonly,
                                                    UnitType.Voltage);
        }

        /// <summary>
        /// Both properties read the same business object, so setting one notifies the other to
        /// refresh.
        /// </summary>
        private void SetPulserVoltage(double value)
        {
            _businessPulserVoltage.Value = value;
            _pulserPeakToPeakVoltages.NotifyValuePropertyChanged();
        }

        private void SetPeakToPeakPulserVoltage(double value)
        {
            _businessPulserVoltage.PeakToPeakPulserVoltage = value;
            _pulserVoltage.NotifyValuePropertyChanged();
        }

        private bool IsReadonly()
        {
            return _state == State.Analysis || _hasDgsCalibratedGroup;
        }

        private bool HasDgsCalibratedGroup()
        {
            // A conventional selected group locks if any conventional group among the selector's
            // choices is DGS-calibrated. Otherwise only phased-array groups that share the current
            // group's root connector count.
            var isUtUtGroup = _groupSelector.Value.ConnectorTechnology == Technology.ConventionalUltrasound;
            if (isUtUtGroup)
            {
                return HasUtUtDgsCalibratedGroup();
            }

            // Technologies are the same: either UTUT or PAUT
            return HasDgsCalibratedGroupOnSameRoot(); 
        }

        private bool HasUtUtDgsCalibratedGroup()
        {
            foreach (var group in _groupSelector.AvailableValues)
            {
                var isUtUtGroup = group.ConnectorTechnology == Technology.ConventionalUltrasound;
                var isGroupCalibrated = group.CalibrationStates.DistanceGainSizingCalibrated.Value;
                if (isUtUtGroup && isGroupCalibrated)
                {
                    return true;
                }
            }
            return false;
        }

        private bool HasDgsCalibratedGroupOnSameRoot()
        {
            var group = _groups.GetCurrentGroup();
            // Without a current group nothing is locked.
            if (group == null)
            {
                return false;
            }

            var currentRootConnectorIdentifier = group.BusinessGroup.RootConnectorIdentifier;

            foreach (var groupLoop in _groups.GetAsInternalGroupCollection())
            {
                if (groupLoop.ConnectorTechnology == Technology.PhasedArrayUltrasound)
                {
                    var isSameRoot = groupLoop.BusinessGroup.RootConnectorIdentifier.Equals(currentRootConnectorIdentifier);
                    var isGroupCalibrated = groupLoop.CalibrationStates.DistanceGainSizingCalibrated.Value;
                    if (isSameRoot && isGroupCalibrated)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void UpdateHasDgsCalibratedGroup()
        {
            _hasDgsCalibratedGroup = HasDgsCalibratedGroup();
        }

        private IEnumerable<double> GetPeakToPeakAvailableValues()
        {
            var pulserVoltages = _businessPulserVoltage.AvailablePulserVoltages;
            // Available voltages of 50 and 100 give peak-to-peak choices of 100 and 200. A null
            // list stays null.
            return pulserVoltages?.Select(v => v*2);
        }

        // Return the semantical pulser voltage, which might be the value from the root marked by RootConnectorId in PAUT
        private IPulserVoltage GetPulserVoltage()
        {
            bool isUtUt = _groups.GetCurrentGroup().ConnectorTechnology == Technology.ConventionalUltrasound;
            return isUtUt ? _conventionalTechnology.PulserVoltage : _phasedArrayTechnology.PulserVoltage;
        }

        private void OnGroupSelectorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other property of the selector are ignored.
            if (e.PropertyName != nameof(IReadOnlyValueProperty<IGroup>.Value))
            {
                return;
            }

            var pulserVoltage = GetPulserVoltage();
            // If the source is unchanged, the method returns before the calibration flag is
            // recomputed.
            if (ReferenceEquals(_businessPulserVoltage, pulserVoltage))
            {
                return;
            }

            _businessPulserVoltage = pulserVoltage;
            UpdateHasDgsCalibratedGroup();

            //PulserVoltage
            _pulserVoltage.ChangeAvailableValues(_businessPulserVoltage.AvailablePulserVoltages);
            // The choices are replaced before notifying, so listeners read the new list.
            _pulserVoltage.NotifyAllPropertyChanged();

            //PeakToPeakPulserVoltage
            var peakToPeakAvailableValues = GetPeakToPeakAvailableValues();
            // The peak-to-peak choices are rebuilt from the new source's voltages.
            _pulserPeakToPeakVoltages.ChangeAvailableValues(peakToPeakAvailableValues);
            _pulserPeakToPeakVoltages.NotifyAllPropertyChanged();
        }

        #endregion

        #region == Fields & Attributes ========================================================================

        private readonly SimpleChoiceProperty<double> _pulserVoltage;
        private readonly SimpleChoiceProperty<double> _pulserPeakToPeakVoltages;

        private readonly IReadOnlyChoiceProperty<IGroup> _groupSelector;
        private readonly IPhasedArrayTechnology _phasedArrayTechnology;
        private readonly IConventionalTechnology _conventionalTechnology;
        private readonly State _state;
        private readonly IInternalGroups _groups;
        /// <summary>
        /// Set in the constructor and on a source change. IsReadonly reads it.
        /// </summary>
        private bool _hasDgsCalibratedGroup;
        private IPulserVoltage _businessPulserVoltage;

        #endregion
    }
}
