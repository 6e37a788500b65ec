/*
 * Keeps a percentage mode as a bounded value inside a numeric percent property, with bounds 100 to
 * 800 and a resolution of 100. Every write, from the property or from Set, runs SetPercentageMode,
 * which stores the value, remembers a 200 or 800 choice, notifies the groups, resets palette zoom
 * and pan, and clears pipeline data during acquisition. The class follows the selected group and
 * listens to that group's formation type. A switch to Total Focusing Method forces 100, and a
 * switch away restores the last 200 or 800 and puts back the group's reference amplitude when it
 * is writable.
 */
using BaseUtil.Net;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model.Diagnostic;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Zoom;
using System;

namespace Minoza.Model.UltrasoundTechnology
{
    internal sealed class PercentageMode : IDisposable
    {
        /// <summary>
        /// Its getter and setter are the local functions in the constructor, so every write to this
        /// value runs SetPercentageMode.
        /// </summary>
        private readonly BoundedValue<double> _percentageModeValue;
        private readonly NumericProperty<double> _property;

        private readonly IInternalGroups _groups;
        /// <summary>
        /// Replaced on every selection change, and the formation-type trigger is always bound to
        /// this group.
        /// </summary>
        private IGroup _currentGroup;

        private readonly Func<ScopeWrapper> _pauseAcquisitionScopeWrapperGetter;
        private readonly IZoomCommand _zoomCommand;
        private readonly IDataPipeline _dataPipeline;

        /// <summary>
        /// 100 is the Total Focusing Method mode, the lower bound and the resolution step.
        /// </summary>
        private const double TotalFocusingMethodPercentageMode = 100;
        private const double TwoHundredPercentPhasedArrayConventional = 200;
        private const double EightHundredPercentPhasedArrayConventional = 800;
        private const double DefaultPhasedArrayConventionalPercentageMode = TwoHundredPercentPhasedArrayConventional;
        /// <summary>
        /// Starts at 200, the same default as LastPhasedArrayConventionalPercentageMode.
        /// </summary>
        private double _percentageMode = DefaultPhasedArrayConventionalPercentageMode;

        public INumericProperty<double> PercentageModeProperty
        {
            get
            {
                return _property;
            }
        }

        private bool _isTotalFocusingMethodFormation;

        /// <summary>
        /// False only while Set runs, so setup-driven writes skip the pause scope and pass false to
        /// the groups.
        /// </summary>
        private bool _needToTriggerUpdate = true; 

        // When changing between transitions between Total Focusing Method (TFM) Formation and
        // Phased Array Conventional Formation increase and decrease the percentage modes so they preserver their history.
        private double LastPhasedArrayConventionalPercentageMode { get; set; }

        public PercentageMode(IInternalGroups groups,
                              Func<ScopeWrapper> pauseAcquisitionScopeWrapperGetter,
                              IZoomCommand zoomCommand,
                              IDataPipeline dataPipeline)
        {
            groups.ThrowIfNull(nameof(groups));
            zoomCommand.ThrowIfNull(nameof(zoomCommand));
            dataPipeline.ThrowIfNull(nameof(dataPipeline));

            // A null getter becomes the no-op scope, so the using block in SetPercentageMode
            // always has a scope to dispose.
            pauseAcquisitionScopeWrapperGetter ??= () => EmptyScopeWrapper;

            LastPhasedArrayConventionalPercentageMode = DefaultPhasedArrayConventionalPercentageMode;

        _groups = groups;
            // Read before the trigger below subscribes to this group's formation type.
            _currentGroup = _groups.CurrentSelection.Value;
            _pauseAcquisitionScopeWrapperGetter = pauseAcquisitionScopeWrapperGetter;

            _zoomCommand = zoomCommand;
            _dataPipeline = dataPipeline;

            _percentageModeValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
                                                            .SetValue(GetPercentageMode, SetPercentageMode)
                                                            .SetFullBoundary(TotalFocusingMethodPercentageMode, EightHundredPercentPhasedArrayConventional)
                                                            .SetFixedResolution(TotalFocusingMethodPercentageMode)
                                                            .SetUnitType(UnitType.Percent)
                                                            .BuildResult(nameof(PercentageModeProperty) + "_Value");

            // Passes the analysis-state flag as the external read-only source of the property.
            _property = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
                                                    .SetSourceValue(_percentageModeValue)
                                                    .AddUnitParameters(UnitType.Percent, new double[] { 100 }, TotalFocusingMethodPercentageMode, 0)
                                                    .SetUnit(UnitType.Percent)
                                                    .SetExternalReadOnly(StateMachineAccessor.Instance.IsInAnalysisState)
                                                    .BuildResult(nameof(PercentageModeProperty) + "_Property");

            _property.UpdateDebugInformation(GetType().FullName, ".ctor");

            // Fires on each change of the selected group so the formation-type trigger can move to
            // the new group.
            _currentGroupChangeTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_groups.CurrentSelection, OnCurrentGroupPropertyChanged);

            _formationTypeChangeTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_currentGroup.FormationSettings.Type, OnCurrentGroupFormationTypePropertyChanged);

            return;

            double GetPercentageMode() => _percentageMode;

            void SetPercentageMode(double value)
            {
                // A programmatic Set skips the pause, using the no-op scope, as does a change in
                // setup or calibration, where acquisition is neither paused nor resumed; a change
                // from the property in acquisition or analysis pauses acquisition for the whole
                // update. Zoom reset and data clearing happen inside that scope.
                using (_needToTriggerUpdate && !StateMachineAccessor.Instance.NotInAnalysisNorAcquisition.Value ? _pauseAcquisitionScopeWrapperGetter() : EmptyScopeWrapper)
                {
                    _percentageMode = value;

                    // Only 200 and 800 are recorded. Setting 100 leaves the last value untouched,
                    // so 800, then a Total Focusing Method switch to 100, then a switch back
                    // restores 800.
                    RememberPhasedArrayChoice(value);

                    // The flag tells the groups whether the change came from Set (false) or from
                    // the property (true).
                    _groups.OnPercentageModeChanged(value, _needToTriggerUpdate);

                    _zoomCommand.ResetAllPaletteZoomAndPan();

                    // Data is cleared only in acquisition, while acquisition is paused when the
                    // change came from the property.
                    if (StateMachineAccessor.Instance.IsInAcquisitionState.Value)
                    {
                        _dataPipeline.ClearData();
                    }
                }

                return;

                void RememberPhasedArrayChoice(double value)
                {
                    if (ValueIsAPhasedArrayConventionalPercentageMode(value))
                    {
                        LastPhasedArrayConventionalPercentageMode = value;
                    }
                    return;

                    static bool ValueIsAPhasedArrayConventionalPercentageMode(double value)
                    {
                        // The comparison is approximate because the values are doubles that may
                        // carry rounding error.
                        return Comparison.AreApproximatelyEqual(EightHundredPercentPhasedArrayConventional, value) ||
                               Comparison.AreApproximatelyEqual(TwoHundredPercentPhasedArrayConventional, value);
                    }
                }
            }
        }

        /// <summary>
        /// Releases the value, the property and both triggers. The formation trigger is the one
        /// bound to the group selected last.
        /// </summary>
        public void Dispose()
        {
            _percentageModeValue.Dispose();
            _property.Dispose();
            _currentGroupChangeTrigger.Dispose();
            _formationTypeChangeTrigger.Dispose();
        }

        /// <summary>
        /// Writes through the bounded value with the flag lowered, so SetPercentageMode runs
        /// without pausing acquisition. The flag is raised again afterwards.
        /// </summary>
        internal void Set(double setupValue)
        {
           _needToTriggerUpdate=false;

           _percentageModeValue.Value = setupValue;

         _needToTriggerUpdate=true;

        }

        /// <summary>
        /// Returns the current mode through the public property, as the counterpart of Set.
        /// </summary>
        internal double ExtractSetup()
        {
            return PercentageModeProperty.Value;
        }

        #region Current Group Formation Changed

        /// <summary>
        /// The argument is ignored and the selection is read again. The old trigger is disposed
        /// first, so formation changes on the previous group no longer arrive here.
        /// </summary>
        private void OnCurrentGroupPropertyChanged(IGroup newGroup)
        {
            _formationTypeChangeTrigger?.Dispose();

            _currentGroup = _groups.CurrentSelection.Value;

            _formationTypeChangeTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_currentGroup.FormationSettings.Type, OnCurrentGroupFormationTypePropertyChanged);
        }

        private void OnCurrentGroupFormationTypePropertyChanged(FormationType newType)
        {
            UpdateIsTotalFocusingMethodFormation();
        }

        private void UpdateIsTotalFocusingMethodFormation()
        {
            // Every formation-type change leads to a Set, either to 100 or to the remembered 200
            // or 800.
            _isTotalFocusingMethodFormation = (_currentGroup.FormationSettings.Type.Value == FormationType.TotalFocusingMethod);

            if (_isTotalFocusingMethodFormation)
            {
                Set(TotalFocusingMethodPercentageMode);
                return;
            }

            // Read before Set, because Set notifies the groups, which may change this reference
            // amplitude.
            double oldReferenceAmplitude = _currentGroup.AmplitudeSettings.ReferenceAmplitude.Value;

            // Only update the percentage mode on transition from TFM to not TFM 
            Set(LastPhasedArrayConventionalPercentageMode);
            
            // The group reference amplitude is read only in case 200 or 800, and would
            // change arbitrarily according to business logic to make TFM calculations work
            // (the relationship doesn't have to be 1:1).
            // Don't let the group amplitude reference percentage mode be the driver and instead
            // "restore" the (logical) read only value the group amplitude reference amplitude "silently". 
            if (!_currentGroup.AmplitudeSettings.ReferenceAmplitude.IsReadOnly)
            {
                // Puts back the amplitude from before Set, but only when the property is writable;
                // a read-only amplitude keeps whatever the groups gave it.
                _currentGroup.AmplitudeSettings.ReferenceAmplitude.Value = oldReferenceAmplitude;
            }
        }
        #endregion

        /// <summary>
        /// A scope whose enter and exit actions do nothing. It is used when no acquisition pause is
        /// wanted.
        /// </summary>
        private static readonly ScopeWrapper EmptyScopeWrapper = new ScopeWrapper(() => { }, () => { });

        private readonly IDisposable _currentGroupChangeTrigger;
        /// <summary>
        /// Not readonly because OnCurrentGroupPropertyChanged replaces it for each newly selected
        /// group.
        /// </summary>
        private IDisposable _formationTypeChangeTrigger;
    }
}
