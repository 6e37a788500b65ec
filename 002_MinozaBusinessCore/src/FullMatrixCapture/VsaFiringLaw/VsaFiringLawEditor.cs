/*
 * Exposes the sweep of the selected group's firing law as four numeric properties: start angle,
 * stop angle, angle step and beam quantity. Each property is built from local functions that read
 * and write through _vsaFiringLawForCurrentGroup, so they act on whichever group's law was last
 * resolved. That law and the group's FMC settings are looked up again when the group selector's
 * value changes to a phased-array group, and all four properties then announce a change. Setters
 * that change the sweep also notify the angle step, since it is derived from the other three.
 * Dispose detaches from the group selector.
 */
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.Model;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Minoza.BusinessCore.FullMatrixCapture.VsaFiringLaw
{
    public class VsaFiringLawEditor : IVsaFiringLawEditor, IDisposable
    {
        private const double FiringLawMaximumAngle = 89.0;
        private const double FiringLawMinimumAngle = -89.0;

        /// <summary>
        /// Resolved from the selected group; null when that group is not an internal TFM context
        /// group.
        /// </summary>
        private IEditableVsaFiringLaw _vsaFiringLawForCurrentGroup;
        private readonly SimpleNumericProperty<double> _startAngle;
        private readonly SimpleNumericProperty<double> _stopAngle;
        private readonly SimpleNumericProperty<double> _angleStep;
        private readonly SimpleNumericProperty<int> _beamQuantity;
        private readonly IReadOnlyList<IContextGroup> _businessGroups;
        private readonly IReadOnlyValueProperty<IGroup> _groupSelector;
        private IFullMatrixCaptureSettings _fullMatrixCaptureSettings;

        public INumericProperty<double> StartAngle => _startAngle;
        public INumericProperty<double> StopAngle => _stopAngle;
        public INumericProperty<double> AngleStep => _angleStep;
        public INumericProperty<int> BeamQuantity => _beamQuantity;

        public VsaFiringLawEditor(IReadOnlyValueProperty<IGroup> groupSelector, IReadOnlyList<IContextGroup> businessGroups, Action doFinalizeContextGroups, State state)
        {
            _groupSelector = groupSelector ?? throw new ArgumentNullException(nameof(groupSelector));
            _businessGroups = businessGroups ?? throw new ArgumentNullException(nameof(businessGroups));
            // Runs before the properties exist, which is why UpdateVsaFiringLaw notifies them
            // through null-conditional calls. A group must be selected here, because the lookup
            // reads its ID.
            UpdateVsaFiringLaw();

            _startAngle = InitializeStartAngleWave();
            _stopAngle = InitializeStopAngleWave();
            _angleStep = InitializeAngleStepTransmission();
            _beamQuantity = InitializeBeamQuantityTransmission(doFinalizeContextGroups, state);

            _groupSelector.PropertyChanged += OnGroupSelectorPropertyChanged;
        }

        private void OnGroupSelectorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the selected group counts, and only when the new group uses
            // phased-array technology; otherwise the editor keeps the previously resolved law and
            // settings.
            if (e.PropertyName != nameof(_groupSelector.Value))
            {
                return;
            }
            if (_groupSelector?.Value == null)
            {
                return;
            }
            if (_businessGroups == null)
            {
                return;
            }
            if (_groupSelector.Value.GroupTechnology.Value != Model.UltrasoundTechnology.Technology.PhasedArrayUltrasound) 
            {
                return;
            }

            UpdateVsaFiringLaw();
        }

        public void Dispose()
        {
            _groupSelector.PropertyChanged -= OnGroupSelectorPropertyChanged;
        }

        private void UpdateVsaFiringLaw()
        {
            // Finds the business group by ID and casts it; a missing or non-TFM group leaves both
            // fields null.
            var groupContext = _businessGroups.FirstOrDefault(g => g.ID == _groupSelector.Value.ID) as IInternalTotalFocusingMethodContextGroup;
            _fullMatrixCaptureSettings = groupContext?.FullMatrixCaptureSettings;
            _vsaFiringLawForCurrentGroup = groupContext?.EditableVsaFiringLaw;
            // Listeners re-read all four values because they now belong to a different law.
            _startAngle?.NotifyValuePropertyChanged();
            _stopAngle?.NotifyValuePropertyChanged();
            _beamQuantity?.NotifyValuePropertyChanged();
            _angleStep?.NotifyValuePropertyChanged();
        }

        private SimpleNumericProperty<double> InitializeStartAngleWave()
        {
            var parameters = DefaultUnitParameters.GetStandardDegreeParameters();
            // Values pass through without the converter that the standard degree parameters carry.
            parameters.Converter = null;

            double getValue()
            {
                return _vsaFiringLawForCurrentGroup.AngleStart;
            }

            void setValue(double startAngleWave)
            {
                // The law ignores changes under its tolerance, but the step is notified either way
                // because it depends on the start angle.
                _vsaFiringLawForCurrentGroup.AngleStart = startAngleWave;
                _angleStep.NotifyValuePropertyChanged();
            }

            // The start angle can range from -89 to 89 degrees, but getEnabled reports it as
            // disabled.
            double getMinValue()
            {
                return FiringLawMinimumAngle;
            }

            double getMaxValue()
            {
                return FiringLawMaximumAngle;
            }

            bool getEnabled()
            {
                return false;
            }

            return new SimpleNumericProperty<double>(getValue, setValue, getMinValue, getMaxValue, getEnabled, unitParameters: parameters);
        }

        private SimpleNumericProperty<double> InitializeStopAngleWave()
        {
            var parameters = DefaultUnitParameters.GetStandardDegreeParameters();
            parameters.Converter = null;

            double getValue()
            {
                return _vsaFiringLawForCurrentGroup.AngleStop;
            }

            void setValue(double stopAngleWave)
            {
                _vsaFiringLawForCurrentGroup.AngleStop = stopAngleWave;
                _angleStep.NotifyValuePropertyChanged();
            }

            // The lower bound follows the current start angle, so the stop angle cannot be set
            // below the start.
            double getMinValue()
            {
                return _vsaFiringLawForCurrentGroup.AngleStart;
            }

            double getMaxValue()
            {
                return FiringLawMaximumAngle;
            }

            bool getEnabled()
            {
                return false;
            }

            return new SimpleNumericProperty<double>(getValue, setValue, getMinValue, getMaxValue, getEnabled, unitParameters: parameters);
        }

        private SimpleNumericProperty<double> InitializeAngleStepTransmission()
        {
            var parameters = DefaultUnitParameters.GetStandardDegreeParameters();
            parameters.Converter = null;

            double GetValue()
            {
                return _vsaFiringLawForCurrentGroup.AngleStep;
            }

            double GetMinimumValue()
            {
                return 0.0;
            }

            double GetMaximumValue()
            {
                return 100.0;
            }

            bool GetEnabled()
            {
                return true;
            }

            // No setter is passed, so the step changes only through the start angle, stop angle
            // and beam quantity.
            return new SimpleNumericProperty<double>(GetValue, null, GetMinimumValue, GetMaximumValue, GetEnabled, unitParameters: parameters);
        }

        private SimpleNumericProperty<int> InitializeBeamQuantityTransmission(Action doFinalizeContextGroups, State state)
        {
            int GetValue()
            {
                return _vsaFiringLawForCurrentGroup.BeamQuantity;
            }

            void SetValue(int beamQuantity)
            {
                // The law clips the value to at least 2 and to its own maximum, so the stored
                // count can differ from the one requested.
                _vsaFiringLawForCurrentGroup.BeamQuantity = beamQuantity;
                _angleStep.NotifyValuePropertyChanged();
                DoFinalizeContextGroupsIfNeeded();

                void DoFinalizeContextGroupsIfNeeded()
                {
                    // state is the value captured at construction, so finalizing runs on each
                    // beam-quantity set only for an editor created in Setup state.
                    if (state == State.Setup)
                    {
                        doFinalizeContextGroups();
                    }
                }
            }

            int GetMinimumValue()
            {
                // Matches the law's own minimum of 2 beams, which keeps the angle step's divisor
                // nonzero.
                return 2;
            }

            int GetMaximumValue()
            {
                // The upper bound comes from the selected group's FMC settings, which
                // UpdateVsaFiringLaw resolves together with the law.
                return _fullMatrixCaptureSettings.GetMaximumFiringLawQuantity();
            }

            bool GetEnabled()
            {
                // Editable only when the editor was created in Analysis state.
                return state == State.Analysis;
            }

            return new SimpleNumericProperty<int>(GetValue, SetValue, GetMinimumValue, GetMaximumValue, GetEnabled, UnitType.None, 0, 1, new[] { 1, 10 });
        }
    }
}
