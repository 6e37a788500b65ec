/*
 * Runs the wedge-profiling calibration of a phased-array probe: it reads the echo times of each
 * profiler-group element, turns them into a first-element height and a wedge angle, and writes
 * them into the configured probe's wedge. Measured and user-edited values live in private fields
 * exposed through numeric properties, each paired with a read-only "profiled" copy that holds what
 * was last written to the probe. Calibrate measures and applies the result unaccepted, Adjust
 * re-applies edits, AcceptCalibration writes the same values flagged as profiled, and Reset
 * returns everything to the nominal wedge. HasUnacceptedMeasurements and the unapplied-adjustment
 * flag together decide CanAcceptCalibration, and a change of either raises
 * CanAcceptCalibrationChanged. The constructor snapshots the gate and weld display flags, which
 * Leave puts back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Specimen;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using Minoza.Model;
using Minoza.Model.Display;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Calibration;
using UltrasoundFoundation;
using UltrasoundFoundation.Unit;

namespace Minoza.BusinessCore.Calibration.WedgeProfiler
{
    internal sealed class WedgeProfilerCalibration : IWedgeProfilerCalibration, ILeavable
    {
        /// <summary>
        /// Serves three roles: the amplitude threshold of gate A, the palette zoom start outside
        /// validation, and the base 10 of the tolerance in UpdateHasUnappliedAdjustments, where one
        /// decimal digit gives 1 / 10 / 2 = 0.05.
        /// </summary>
        private const double GateThreshold = 10;
        /// <summary>
        /// Also sets the smallest wedge diameter for pipes and bars: 0.1 / 500 = 0.0002.
        /// </summary>
        internal const double ProfiledAnglePrecision = 0.1; // In degrees ! Ex : 0.1 value stands for a 1/10 degree precision.

        private readonly IWedgeProfilerGroupConfigurator _groupConfigurator;
        private readonly IPhasedArrayConventionalContextGroup _profilerGroup;
        private readonly ICalibrationEnvelopeGrabber _envelopeGrabber;
        /// <summary>
        /// Built from the wedge velocity; every echo time is shifted by
        /// _latencyAndPulseWidthAdjustment before it goes through this converter.
        /// </summary>
        private readonly IUnitConverter<double> _secondToMeterConverter;
        private readonly SimpleNumericProperty<double> _nominalAngle;
        private readonly SimpleNumericProperty<double> _profiledAngle;
        private readonly SimpleNumericProperty<double> _angle;
        private readonly SimpleNumericProperty<double> _gap;
        private readonly SimpleNumericProperty<double> _nominalFirstElementHeight;
        private readonly SimpleNumericProperty<double> _profiledFirstElementHeight;
        private readonly SimpleNumericProperty<double> _firstElementHeight;
        /// <summary>
        /// Nominal geometry of the probe and specimen, read by the calculators, the reset path and
        /// the calibration profile written to the wedge.
        /// </summary>
        private readonly NominalValues _nominalValues;
        private readonly SimpleNumericProperty<double> _profiledWedgeDiameter;
        private readonly SimpleNumericProperty<double> _wedgeDiameter;
        private readonly WedgeProfilerCalibrationInput _input;
        private readonly SimpleValueProperty<bool> _hasUnappliedAdjustments;
        private readonly SimpleValueProperty<bool> _isGapValid;

        /// <summary>
        /// Backing values of the editable properties; Calibrate writes them directly, while user
        /// writes go through the clamping setters.
        /// </summary>
        private double _angleValue;
        private double _gapValue;
        private double _firstElementHeightValue;
        private double _wedgeDiameterValue;
        /// <summary>
        /// Backing values of the profiled properties, i.e. what was last written to the probe;
        /// UpdateConfiguredProbeCalibrationProfile copies the edited values here.
        /// </summary>
        private double _profiledAngleValue;
        /// <summary>
        /// False only while UpdateConfiguredProbeCalibrationProfile writes the rounded angle into
        /// _profiledAngle.
        /// </summary>
        private bool _profiledAngleReadOnly;
        private double _profiledFirstElementHeightValue;
        private double _profiledWedgeDiameterValue;
        private readonly IPhasedArrayProbeAssembly _probeAssembly;
        private readonly IFormationScan _sscan;
        private bool _isInValidationStep;
        /// <summary>
        /// True for an axial specimen; selects WedgeInterfaceCurveCalculator in Calibrate and
        /// enables the gap and specimen-radius resets.
        /// </summary>
        private readonly bool _isSpecimenCod;
        /// <summary>
        /// One and a half periods of the inspection frequency, subtracted from each echo time; a
        /// frequency of 5e6 gives 3e-7.
        /// </summary>
        private readonly double _latencyAndPulseWidthAdjustment;
        private bool _hasUnappliedAdjustmentsValue;
        private bool _isGapValidValue;
        /// <summary>
        /// Display flags captured at construction and put back by Leave.
        /// </summary>
        private readonly bool _showGatesBackup;
        private readonly bool _showWeldBackup;
        /// <summary>
        /// With reverse orientation the reference element is the last context instead of context 0.
        /// </summary>
        private readonly bool _isTransducerReverse;
        /// <summary>
        /// Set by Calibrate and Adjust, cleared by AcceptCalibration and Reset.
        /// </summary>
        private bool _hasUnacceptedMeasurements;

        public event LeavedEventHandler Leaved;
        public event Action CanAcceptCalibrationChanged;

        public INumericProperty<double> NominalAngle
        {
            get { return _nominalAngle; }
        }

        public INumericProperty<double> ProfiledAngle
        {
            get { return _profiledAngle; }
        }

        public INumericProperty<double> Angle
        {
            get { return _angle; }
        }

        public INumericProperty<double> Gap
        {
            get { return _gap; }
        }

        public INumericProperty<double> NominalFirstElementHeight
        {
            get { return _nominalFirstElementHeight; }
        }

        public INumericProperty<double> ProfiledFirstElementHeight
        {
            get { return _profiledFirstElementHeight; }
        }

        public INumericProperty<double> FirstElementHeight
        {
            get { return _firstElementHeight; }
        }

        public INumericProperty<double> SpecimenDiameter { get; private set; }

        public INumericProperty<double> ProfiledWedgeDiameter
        {
            get { return _profiledWedgeDiameter; }
        }

        public INumericProperty<double> WedgeDiameter
        {
            get { return _wedgeDiameter; }
        }

        public bool HasUnacceptedMeasurements
        {
            get { return _hasUnacceptedMeasurements; }
            private set
            {
                // Raises CanAcceptCalibrationChanged only on a real change, so repeated sets stay
                // silent.
                if (_hasUnacceptedMeasurements == value)
                {
                    return;
                }

                _hasUnacceptedMeasurements = value;

                Action handler = CanAcceptCalibrationChanged;
                if (handler != null)
                {
                    handler();
                }
            }
        }

        public bool CanAcceptCalibration
        {
            // Needs a pending measurement whose edits have all been applied: true right after
            // Calibrate, false after the angle is edited until Adjust writes it.
            get { return HasUnacceptedMeasurements && !_hasUnappliedAdjustmentsValue; }
        }

        public IValueProperty<bool> HasUnappliedAdjustments
        {
            get { return _hasUnappliedAdjustments; }
        }

        public IValueProperty<bool> IsGapValid
        {
            get { return _isGapValid; }
        }

        public bool IsInValidationStep
        {
            get { return _isInValidationStep; }

            set
            {
                _isInValidationStep = value;

                // In validation the centre line is shown, gates are hidden and the amplitude
                // palette starts at 0; while measuring, gates are shown and the palette starts at
                // the gate threshold.
                if (_sscan != null)
                {
                    _sscan.SetUltrasoundCenterLineVisibility(_isInValidationStep);
                }

                _input.ShowGates.Value = !_isInValidationStep;
                SetPaletteZoomStart(_isInValidationStep ? 0 : GateThreshold);
            }
        }

        /// <summary>
        /// Set by AdjustAngleIfNeeded when a negative rounded angle was replaced by the nominal
        /// one.
        /// </summary>
        public bool IsProfiledAngleAdjusted { get; private set; }

        /// <summary>
        /// Fixed at construction from whether the wedge was already profiled.
        /// </summary>
        public bool IsRestoreAvailable { get; private set; }

        public WedgeProfilerCalibration(WedgeProfilerCalibrationInput input)
        {
            _input = input;
            _groupConfigurator = input.GroupConfigurator;
            _profilerGroup = _groupConfigurator.WedgeProfilerGroup;
            _envelopeGrabber = input.CalibrationEnvelopeGrabber;
            _probeAssembly = input.ProbeAssembly;
            _sscan = input.Sscan;
            _showGatesBackup = input.ShowGates.Value;
            _showWeldBackup = input.ShowWeld.Value;
            // A null specimen counts as non-axial here.
            _isSpecimenCod = (input.Specimen != null && input.Specimen.IsAxial());

            UnitSystem unitSystem = input.UnitSystem;
            IPhasedArrayProbe currentProbe = input.ProbeAssembly.ConfiguredProbePulser.Value;
            IPhasedArraySingleWedge currentWedge = currentProbe.Wedge as IPhasedArraySingleWedge;

            _latencyAndPulseWidthAdjustment = 1.5 / currentProbe.Pulser.InspectionFrequency;
            _isTransducerReverse = currentProbe.Orientation == TransducerOrientation.Reverse;
            IsRestoreAvailable = currentWedge.IsProfiled;

            // Nominal values and the converter must exist before the properties, whose getters and
            // the gate setup read them.
            _nominalValues = new NominalValues(currentProbe, input.Specimen);
            _secondToMeterConverter = GetSecondToMeterConverter(currentWedge.Velocity);

            // The flag properties are created first because the setters of the editable properties
            // notify them.
            _hasUnappliedAdjustments = new SimpleValueProperty<bool>(() => _hasUnappliedAdjustmentsValue, null, () => true);
            _isGapValid = new SimpleValueProperty<bool>(() => _isGapValidValue, null, () => true);
            _nominalAngle = InitializeNominalAngle();
            InitializeAngle(currentWedge.Angle, out _angle, out _profiledAngle);
            _gap = InitializeGap(unitSystem);
            _nominalFirstElementHeight = InitializeNominalFirstElementHeight(unitSystem);
            InitializeFirstElementHeight(currentWedge.Offset.Tertiary, unitSystem, out _firstElementHeight, out _profiledFirstElementHeight);
            SpecimenDiameter = InitializeSpecimenDiameter(unitSystem);
            InitializeWedgeDiameter(currentWedge, input.Specimen, unitSystem, out _wedgeDiameter, out _profiledWedgeDiameter);

            // Runs only once all value properties exist, since it reads each profiled/edited pair;
            // here both sides start equal, so the flag stays false.
            UpdateHasUnappliedAdjustments();
            InitializeGate();

            // A wedge that is already profiled opens straight in the validation view.
            IsInValidationStep = currentWedge.IsProfiled;

            // For an axial specimen computes the gap from the stored wedge diameter; otherwise the
            // gap stays 0.
            UpdateGap();

            // Weld display is hidden for the session and restored by Leave, unless the property is
            // read-only.
            SetShowWeld(false);
        }

        public WedgeProfilerCalibrationResultType Calibrate()
        {
            // Clears acquired data first, then blocks until the grabber reports a second envelope,
            // which is read next.
            _groupConfigurator.ClearDataAndWait();

            _envelopeGrabber.WaitForSecondEnvelopeData();

            var positionEnvelope = _envelopeGrabber.GrabSecondEnvelope();

            double h1;
            double angle = 0;

            // Axial specimens get height and angle together from WedgeInterfaceCurveCalculator;
            // other parts fit a line for the height and then average per-element angles.
            if (_isSpecimenCod)
            {
                WedgeProfilerCalibrationResultType status = ComputeH1AndAngleCod(positionEnvelope, out h1, out angle);
                if (status != WedgeProfilerCalibrationResultType.Valid)
                {
                    // Any status other than Valid returns before a field changes, so a failed
                    // measurement leaves the previous values and probe as they were.
                    return status;
                }
            }
            else
            {
                WedgeProfilerCalibrationResultType status = ComputeH1(positionEnvelope, out h1);
                if (status != WedgeProfilerCalibrationResultType.Valid)
                {
                    return status;
                }

                // A zero wedge angle makes the angle read-only, so no angle is measured and the
                // stored angle is kept.
                if (!_angle.IsReadOnly)
                {
                    status = ComputeAngle(positionEnvelope, h1, out angle);
                    if (status != WedgeProfilerCalibrationResultType.Valid)
                    {
                        return status;
                    }
                }
            }

            _firstElementHeightValue = h1;
            _firstElementHeight.NotifyValuePropertyChanged();

            // For an axial specimen the computed angle is likewise dropped when the angle is
            // read-only.
            if (!_angle.IsReadOnly)
            {
                _angleValue = angle;
                _angle.NotifyValuePropertyChanged();
            }

            // Writes the measurement to the probe with IsProfiled false; only AcceptCalibration
            // writes it as profiled.
            UpdateConfiguredProbeCalibrationProfile(false);
            _groupConfigurator.ConfigureWedgeProfilerGroupForValidation();

            HasUnacceptedMeasurements = true;

            IsInValidationStep = true;

            return WedgeProfilerCalibrationResultType.Valid;
        }

        public void Adjust()
        {
            // Applies the user's edited values to the probe, still unaccepted, and restores the
            // profiler group from the calibration-state backup.
            UpdateConfiguredProbeCalibrationProfile(false);
            _groupConfigurator.ApplyCalibrationStateBackupToWedgeProfilerGroup();

            // Recomputed here because the applied wedge diameter feeds the gap.
            UpdateGap();

            HasUnacceptedMeasurements = true;
        }

        public void AcceptCalibration()
        {
            // Writes the same values again with IsProfiled true; the unapplied-adjustment state is
            // recomputed inside.
            UpdateConfiguredProbeCalibrationProfile(true);

            HasUnacceptedMeasurements = false;
        }

        public void Reset()
        {
            // Runs before the wedge diameter edit below, comparing the nominal radius with the
            // diameter still profiled.
            ResetSpecimenRadiusIfNeeded();
            ResetConfiguredProbeCalibrationProfile();
            _groupConfigurator.ConfigureWedgeProfilerGroupForCalibration();

            // Writes go through the setters, so values are clamped and compared against the
            // profiled values, which Reset leaves unchanged; if those differ from nominal, the
            // unapplied-adjustment flag turns on.
            if (!_angle.IsReadOnly)
            {
                _angle.Value = _nominalAngle.Value;
            }

            _firstElementHeight.Value = _nominalFirstElementHeight.Value;

            // Plate specimens have no wedge diameter property.
            if (_wedgeDiameter != null)
            {
                // The edited wedge diameter returns to the specimen diameter captured at
                // construction.
                _wedgeDiameter.Value = SpecimenDiameter.Value;
            }

            UpdateGap();

            HasUnacceptedMeasurements = false;
            IsInValidationStep = false;
        }

        public void RestoreGroups(bool configureProbe)
        {
            _input.GroupConfigurator.RestoreGroups(configureProbe);
        }

        public void Leave()
        {
            // Listeners hear Leaved before the state machine moves to setup and before the display
            // flags are restored.
            LeavedEventHandler handler = Leaved;
            if (handler != null)
            {
                handler();
            }

            _input.StateMachine.GoToSetup();

            _input.ShowGates.Value = _showGatesBackup;
            SetShowWeld(_showWeldBackup);
        }

        public void InitializePaletteZoom()
        {
            // Applies the same zoom start as the IsInValidationStep setter without changing the
            // step.
            SetPaletteZoomStart(_isInValidationStep ? 0 : GateThreshold);
        }

        private void SetShowWeld(bool showWeldValue)
        {
            // Does nothing when the weld flag is read-only, both when hiding it at construction
            // and when restoring it on leave.
            IValueProperty<bool> showWeld = _input.ShowWeld;
            if (showWeld.IsReadOnly)
            {
                return;
            }

            showWeld.Value = showWeldValue;
        }

        private void InitializeGate()
        {
            // Enables gate A with the threshold 10 and places its C-scan window at a depth range
            // derived from the nominal values; First throws if the group has no gate A.
            IGate gateA = _profilerGroup.Gates.Values.First(g => g.ID == GateId.A);
            gateA.IsEnabled.Value = true;

            gateA.Threshold.Value = GateThreshold;

            double begin, length;
            WedgeProfilerCalculator.GetInitialGateParameters(_nominalValues, out begin, out length);
            gateA.CscanWindow.SetInDepth(begin, length);
        }

        private void SetPaletteZoomStart(double start)
        {
            // With no S-scan or no palette axis there is nothing to zoom.
            if (_sscan == null || _sscan.DisplayAxes.PaletteAxes.Count == 0)
            {
                return;
            }

            IAxisZoom paletteZoom = _sscan.DisplayAxes.PaletteAxes[PaletteType.Amplitude].Zoom;

            // Zooming is enabled only for this write and left disabled afterwards.
            paletteZoom.IsZoomable = true;
            paletteZoom.ZoomStart.Value = start;
            paletteZoom.IsZoomable = false;
        }

        private void InitializeAngle(double angle, out SimpleNumericProperty<double> angleProperty, out SimpleNumericProperty<double> profiledAngleProperty)
        {
            // Edited and profiled angles both start from the wedge's angle; the read-only test is
            // captured once, so an angle approximately 0 keeps the edited angle read-only for the
            // whole session.
            _angleValue = angle;
            bool isAngleReadonly = Comparison.AreApproximatelyEqual(angle, 0.0);

            _profiledAngleValue = angle;
            _profiledAngleReadOnly = true;

            angleProperty = new SimpleNumericProperty<double>(
                    () => _angleValue,
                    value =>
                    {
                        // User values are clamped to -89..89 degrees, e.g. 95 becomes 89, and each
                        // write rechecks for unapplied adjustments.
                        double clamped = Clipping.Clip(value, -89, 89);
                        _angleValue = clamped;
                        UpdateHasUnappliedAdjustments();
                    },
                    () => -89,
                    () => 89,
                    () => isAngleReadonly,
                    DefaultUnitParameters.GetStandardDegreeParameters()
                );

            // Writable only while _profiledAngleReadOnly is false; holds the rounded angle last
            // written to the wedge.
            profiledAngleProperty = new SimpleNumericProperty<double>(
                () => _profiledAngleValue,
                value => _profiledAngleValue = value,
                () => -89,
                () => 89,
                () => _profiledAngleReadOnly,
                DefaultUnitParameters.GetStandardDegreeParameters()
            );
        }

        private SimpleNumericProperty<double> InitializeNominalAngle()
        {
            return new SimpleNumericProperty<double>(
               () => _nominalValues.NominalAngleValue,
               null,
               () => -89,
               () => 89,
               () => true,
               DefaultUnitParameters.GetStandardDegreeParameters()
           );
        }

        private SimpleNumericProperty<double> InitializeGap(UnitSystem unitSystem)
        {
            // The gap starts at 0 and is read-only to callers; only UpdateGap and SetGapInvalid
            // change it.
            _gapValue = 0;
            return new SimpleNumericProperty<double>(
                () => _gapValue,
                value => _gapValue = value,
                () => 0,
                () => double.MaxValue,
                () => true,
                DefaultUnitParameters.GetStandardDistanceParameters(unitSystem)
            );
        }

        private void InitializeFirstElementHeight(double height, UnitSystem unitSystem, out SimpleNumericProperty<double> firstElementHeight, out SimpleNumericProperty<double> profiledFirstElementHeight)
        {
            // Edited and profiled heights start at the wedge's tertiary offset.
            _firstElementHeightValue = height;
            _profiledFirstElementHeightValue = height;

            firstElementHeight =
                new SimpleNumericProperty<double>(
                    () => _firstElementHeightValue,
                    value =>
                    {
                        // Negative heights are raised to 0, e.g. -0.001 becomes 0.
                        double clamped = Math.Max(0, value);
                        _firstElementHeightValue = clamped;
                        UpdateHasUnappliedAdjustments();
                    },
                    () => 0,
                    () => double.MaxValue,
                    () => false,
                    DefaultUnitParameters.GetStandardDistanceParameters(unitSystem)
                );

            // Read-only mirror, updated by UpdateConfiguredProbeCalibrationProfile.
            profiledFirstElementHeight =
                new SimpleNumericProperty<double>(
                    () => _profiledFirstElementHeightValue,
                    null,
                    () => 0,
                    () => double.MaxValue,
                    () => true,
                    DefaultUnitParameters.GetStandardDistanceParameters(unitSystem)
                );
        }

        private SimpleNumericProperty<double> InitializeNominalFirstElementHeight(UnitSystem unitSystem)
        {
            return new SimpleNumericProperty<double>(
                () => _nominalValues.NominalFirstElementHeightValue,
                null,
                () => 0,
                () => double.MaxValue,
                () => true,
                DefaultUnitParameters.GetStandardDistanceParameters(unitSystem)
            );
        }

        private void InitializeWedgeDiameter(IPhasedArraySingleWedge wedge, ISpecimen specimen, UnitSystem unitSystem, out SimpleNumericProperty<double> wedgeDiameter, out SimpleNumericProperty<double> profiledWedgeDiameter)
        {
            // Plates get no wedge-diameter properties; the null fields are checked wherever the
            // diameter is used.
            if (specimen.PartType.Value == PartType.Plate)
            {
                wedgeDiameter = null;
                profiledWedgeDiameter = null;
                return;
            }

            // A profiled wedge starts from its stored diameter, otherwise from twice the nominal
            // specimen radius, or 0 when the radius is unknown.
            double diameterInMeter = wedge.IsProfiled
                ? wedge.WedgeDiameter
                : 2 * _nominalValues.SpecimenRadius.GetValueOrDefault();

            PartType partType = specimen.PartType.Value;
            // For a pipe or bar the range is 0.0002 to 1000; for other non-plate parts the minimum
            // is 0.025 / 500 = 0.00005 and the maximum is also 1000.
            double minimumDiameter = (partType == PartType.Pipe || partType == PartType.Bar ? ProfiledAnglePrecision : 0.025) / 500;
            double maximumDiameter = (partType == PartType.Pipe || partType == PartType.Bar ? 5e5 : 5e5) / 500;

            _wedgeDiameterValue = diameterInMeter;
            _profiledWedgeDiameterValue = _wedgeDiameterValue;

            wedgeDiameter =
                new SimpleNumericProperty<double>(
                    () => _wedgeDiameterValue,
                    value =>
                    {
                        // Clamps into that range, e.g. 0.0001 on a pipe becomes 0.0002.
                        double clamped = Clipping.Clip(value, minimumDiameter, maximumDiameter);
                        _wedgeDiameterValue = clamped;
                        UpdateHasUnappliedAdjustments();
                    },
                    () => minimumDiameter,
                    () => maximumDiameter,
                    () => false,
                    DefaultUnitParameters.GetStandardDistanceParameters(unitSystem)
                );

            profiledWedgeDiameter =
                new SimpleNumericProperty<double>(
                    () => _profiledWedgeDiameterValue,
                    null,
                    () => minimumDiameter,
                    () => maximumDiameter,
                    () => true,
                    DefaultUnitParameters.GetStandardDistanceParameters(unitSystem)
                );
        }

        private INumericProperty<double> InitializeSpecimenDiameter(UnitSystem unitSystem)
        {
            // Fixed at twice the nominal radius, or 0 without a radius, and read-only.
            double diameterInMeter = 2 * _nominalValues.SpecimenRadius.GetValueOrDefault();
            return new SimpleNumericProperty<double>(
                () => diameterInMeter,
                null,
                () => 0,
                () => 0,
                () => true,
                DefaultUnitParameters.GetStandardDistanceParameters(unitSystem)
            );
        }

        private static UltrasoundUnitConverter<double> GetSecondToMeterConverter(double wedgeVelocity)
        {
            // Converts a time in seconds over the full path into metres over the half path at the
            // wedge velocity, with no angle correction.
            return new UltrasoundUnitConverter<double>
            (
                UnitType.Second, PathCorrectionType.Full, AngleCorrectionType.None,
                UnitType.Meter, PathCorrectionType.Half, AngleCorrectionType.None, wedgeVelocity, UnitType.MeterPerSecond, 0, UnitType.Degree
            );
        }

        private WedgeProfilerCalibrationResultType ComputeH1(ICScanDataCollectionByContext positionEnvelope, out double h1)
        {
            // Fits a least-squares line through (context ID, distance) for every detected context
            // and evaluates it at the reference element: for 16 contexts in reverse orientation,
            // slope 0.0002 and intercept 0.01 give h1 = 0.0002 * 15 + 0.01 = 0.013. The fit status
            // is returned, and Calibrate discards h1 unless it is Valid.
            var xyPositionList = new List<Tuple<uint, double>>();
            foreach (var context in _profilerGroup.Contexts)
            {
                if (positionEnvelope[new CScanDataIdentifier(context.ID)].IsDetected)
                {
                    var xyPosition = Tuple.Create(context.ID,
                        _secondToMeterConverter.Convert(positionEnvelope[new CScanDataIdentifier(context.ID)].Value -
                                                        _latencyAndPulseWidthAdjustment));
                    xyPositionList.Add(xyPosition);
                }
            }

            double slope, intercept;
            WedgeProfilerCalibrationResultType status =
                WedgeProfilerCalculator.LeastMeanSquareFit(xyPositionList, out slope, out intercept);

            // Context IDs are used as element positions, so the reference is index 0, or the last
            // index when reversed.
            int closestElementID = _isTransducerReverse ? _profilerGroup.ContextsCount - 1 : 0;
            h1 = slope * closestElementID + intercept;
            return status;
        }

        private WedgeProfilerCalibrationResultType ComputeAngle(ICScanDataCollectionByContext positionEnvelope, double firstElementHeight, out double angle)
        {
            // Each detected element other than the reference gives sin(angle) = (distance - h1) /
            // (steps * pitch); e.g. 10 steps at pitch 0.0006 with a distance 0.0015 above h1 gives
            // ratio 0.25, about 14.48 degrees. Angles are averaged in radians and converted to
            // degrees once.
            double angleSum = 0;
            int angleCount = 0;
            int contextsCount = _profilerGroup.ContextsCount;
            foreach (var context in _profilerGroup.Contexts)
            {
                if (positionEnvelope[new CScanDataIdentifier(context.ID)].IsDetected)
                {
                    var distance = _isTransducerReverse ? contextsCount - context.ID - 1 : context.ID;
                    // The reference element is skipped, because its spacing is 0.
                    if (distance != 0)
                    {
                        double lineSpacing = distance * _nominalValues.ElementPitch;
                        double value = positionEnvelope[new CScanDataIdentifier(context.ID)].Value -
                                       _latencyAndPulseWidthAdjustment;
                        double ratio = (_secondToMeterConverter.Convert(value) - firstElementHeight) / lineSpacing;
                        // Ratios outside -1..1 have no arcsine and are left out rather than
                        // failing the calibration.
                        if (ratio >= -1 && ratio <= 1)
                        {
                            angleSum += Math.Asin(ratio);
                            angleCount++;
                        }
                    }
                }
            }

            // With no usable element the angle is 0 and the not-enough-contexts status is
            // returned.
            if (angleCount == 0)
            {
                angle = 0;
                return WedgeProfilerCalibrationResultType.NotEnoughContextAboveGate;
            }

            angle = AngleConversion.ConvertRadiansToDegrees(angleSum / angleCount);
            return WedgeProfilerCalibrationResultType.Valid;
        }

        private void UpdateGap()
        {
            // Only axial specimens with a known nominal radius have a gap. It combines the nominal
            // radius, the wedge length and half the profiled diameter, so an edited diameter
            // changes the gap only after Adjust applies it.
            if (!_isSpecimenCod || !_nominalValues.SpecimenRadius.HasValue)
            {
                return;
            }

            double? gapInMeters = WedgeProfilerCalculator.GetGapInMeters(_nominalValues.SpecimenRadius.Value, _nominalValues.WedgeLength, _profiledWedgeDiameterValue / 2);
            if (!gapInMeters.HasValue)
            {
                SetGapInvalid();
                return;
            }

            _gapValue = gapInMeters.Value;
            _gap.NotifyValuePropertyChanged();
            _isGapValidValue = true;
            _isGapValid.NotifyValuePropertyChanged();
        }

        private void SetGapInvalid()
        {
            // Zeroes the gap value and clears the validity flag.
            _gapValue = 0.0;
            _isGapValidValue = false;
            _isGapValid.NotifyValuePropertyChanged();
        }

        private WedgeProfilerCalibrationResultType ComputeH1AndAngleCod(ICScanDataCollectionByContext positionEnvelope, out double h1, out double angle)
        {
            // Passes element IDs as doubles, with their distances, to
            // WedgeInterfaceCurveCalculator, which produces height, angle and status together.
            var elementIDList = new List<double>();
            var distanceList = new List<double>();
            foreach (var context in _profilerGroup.Contexts)
            {
                if (positionEnvelope[new CScanDataIdentifier(context.ID)].IsDetected)
                {
                    elementIDList.Add(context.ID);
                    distanceList.Add(_secondToMeterConverter.Convert(positionEnvelope[new CScanDataIdentifier(context.ID)].Value -
                                                                       _latencyAndPulseWidthAdjustment));
                }
            }

            var calculator = new WedgeInterfaceCurveCalculator(elementIDList, distanceList, _nominalValues);
            WedgeProfilerCalibrationResultType status = calculator.Calculate(out h1, out angle);

            return status;
        }

        private void UpdateConfiguredProbeCalibrationProfile(bool isProfiled)
        {
            // The rounded angle is written through the profiled property, so its read-only flag is
            // lifted only for this write; AdjustAngleIfNeeded also sets IsProfiledAngleAdjusted,
            // which the geometry choice below reads.
            _profiledAngleReadOnly = false;
            _profiledAngle.Value = AdjustAngleIfNeeded(_angle.Value);
            _profiledAngleReadOnly = true;

            _profiledFirstElementHeightValue = _firstElementHeightValue;
            _profiledFirstElementHeight.NotifyValuePropertyChanged();

            // The specimen radius is pushed to the group only when the edited diameter differs
            // from the profiled one; e.g. a diameter of 0.1 sends a radius of 0.05.
            if (_profiledWedgeDiameter != null && !Comparison.AreApproximatelyEqual(_profiledWedgeDiameterValue, _wedgeDiameterValue))
            {
                _profiledWedgeDiameterValue = _wedgeDiameterValue;
                _profiledWedgeDiameter.NotifyValuePropertyChanged();
                UpdateSpecimenRadius(_profiledWedgeDiameterValue / 2.0);
            }

            // Recomputed against the new profiled values; a negative angle replaced by the nominal
            // one still differs from the edited angle, so the flag stays on and
            // CanAcceptCalibration stays false.
            UpdateHasUnappliedAdjustments();

            // Height and length use the unrounded edited angle, while wedge.Angle gets the rounded
            // one; a negative angle replaced by the nominal one gives them the nominal angle too.
            double geometryAngle = IsProfiledAngleAdjusted ? _profiledAngleValue : _angleValue;
            double height = WedgeProfilerCalculator.GetProfiledWedgeHeight(_nominalValues, geometryAngle, _firstElementHeightValue);
            double length = WedgeProfilerCalculator.GetProfiledWedgeLength(_nominalValues, geometryAngle, _firstElementHeightValue);

            // A new probe is built from the configured one, its wedge fields are set, and only the
            // pulser is reconfigured with it; a wedge that is not a PhasedArrayWedge is passed on
            // unchanged.
            var probe = new PhasedArrayProbe(_probeAssembly.ConfiguredProbePulser.Value);
            var wedge = probe.Wedge as PhasedArrayWedge;
            if (wedge != null)
            {
                wedge.Angle = _profiledAngleValue;
                wedge.Height = height;
                wedge.Length = length;
                wedge.Offset.Tertiary = _firstElementHeightValue;
                wedge.CalibrationProfile.IsProfiled = isProfiled;
                wedge.CalibrationProfile.NominalWedgeAngle = _nominalValues.NominalAngleValue;
                wedge.CalibrationProfile.NominalTertiaryOffset = _nominalValues.NominalFirstElementHeightValue;
                wedge.CalibrationProfile.NominalHeight = _nominalValues.NominalHeight;
                wedge.CalibrationProfile.NominalLength = _nominalValues.NominalLength;
                // Plates store a wedge diameter of 0.
                wedge.CalibrationProfile.WedgeDiameter = _profiledWedgeDiameter != null ? _profiledWedgeDiameterValue : 0;
            }

            _probeAssembly.ConfigurePulserOnly(probe);
        }

        private double AdjustAngleIfNeeded(double angle)
        {
            // Reset on every call, so the flag describes only the latest rounding.
            IsProfiledAngleAdjusted = false;

            // Rounds to 0.1 degree, e.g. 12.34 becomes 12.3; a result below 0, e.g. -3.26 rounding
            // to -3.3, is replaced by the nominal angle.
            double profiledAngle = Rounding.RoundToResolution(angle, ProfiledAnglePrecision);
            if (Comparison.IsSmallerThan(profiledAngle, 0.0))
            {
                profiledAngle = _nominalValues.NominalAngleValue;
                IsProfiledAngleAdjusted = true;
            }

            return profiledAngle;
        }

        private void ResetConfiguredProbeCalibrationProfile()
        {
            // Writes the nominal geometry back to the wedge, marks it not profiled and zeroes the
            // stored nominal values of its calibration profile; its wedge diameter is left as it
            // was.
            var probe = new PhasedArrayProbe(_probeAssembly.ConfiguredProbePulser.Value);
            var wedge = probe.Wedge as PhasedArrayWedge;
            if (wedge != null)
            {
                wedge.Angle = _nominalValues.NominalAngleValue;
                wedge.Height = _nominalValues.NominalHeight;
                wedge.Offset.Tertiary = _nominalValues.NominalFirstElementHeightValue;
                wedge.Length = _nominalValues.NominalLength;
                wedge.CalibrationProfile.IsProfiled = false;

                wedge.CalibrationProfile.NominalWedgeAngle = 0;
                wedge.CalibrationProfile.NominalTertiaryOffset = 0;
                wedge.CalibrationProfile.NominalHeight = 0;
                wedge.CalibrationProfile.NominalLength = 0;
            }

            _probeAssembly.ConfigurePulserOnly(probe);
        }

        private void UpdateHasUnappliedAdjustments()
        {
            // Each comparison is true when a profiled value equals its edited value within half a
            // unit of the last displayed digit; two decimal digits give 1 / 100 / 2 = 0.005. Any
            // mismatch means edits not yet written to the probe, and plates skip the diameter
            // check.
            bool isAngleAdjusted = Comparison.AreApproximatelyEqual(_profiledAngle.Value, _angle.Value, 1.0 / Math.Pow(GateThreshold, _angle.DecimalDigits) / 2.0);
            bool isH1Adjusted = Comparison.AreApproximatelyEqual(_profiledFirstElementHeight.Value, _firstElementHeight.Value, 1.0 / Math.Pow(GateThreshold, _firstElementHeight.DecimalDigits) / 2.0);
            bool isWedgeDiameterAdjusted = _profiledWedgeDiameter == null || Comparison.AreApproximatelyEqual(_profiledWedgeDiameter.Value, _wedgeDiameter.Value, 1.0 / Math.Pow(GateThreshold, _profiledWedgeDiameter.DecimalDigits) / 2.0);

            bool hasUnappliedAdjustments = !(isAngleAdjusted && isH1Adjusted && isWedgeDiameterAdjusted);
            // Notifies the property and raises CanAcceptCalibrationChanged only when the flag
            // changes.
            if (_hasUnappliedAdjustmentsValue == hasUnappliedAdjustments)
            {
                return;
            }

            _hasUnappliedAdjustmentsValue = hasUnappliedAdjustments;
            _hasUnappliedAdjustments.NotifyValuePropertyChanged();

            Action handler = CanAcceptCalibrationChanged;
            if (handler != null)
            {
                handler();
            }
        }

        private void UpdateSpecimenRadius(double radius)
        {
            // Passes the radius multiplied by 1000 to the group configurator, e.g. 0.05 becomes
            // 50.
            _groupConfigurator.UpdateSpecimenRadius(radius * 1000.0);
        }

        private void ResetSpecimenRadiusIfNeeded()
        {
            // For axial specimens only, sends the nominal radius, 0 if unknown, back to the group
            // when it differs from half the profiled wedge diameter.
            if (!_isSpecimenCod)
            {
                return;
            }

            double nominalRadius = _nominalValues.SpecimenRadius.GetValueOrDefault();
            if (!Comparison.AreApproximatelyEqual(nominalRadius, _profiledWedgeDiameterValue / 2.0))
            {
                UpdateSpecimenRadius(nominalRadius);
            }
        }
    }
}
