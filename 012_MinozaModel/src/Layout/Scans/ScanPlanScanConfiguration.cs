/*
 * Builds the axis limits of a scan plan view from the specimen geometry, along with two decibel
 * amplitude axis settings and pass-through access to the controller's devices, specimen,
 * inspection and display settings. Each depth, index and scan axis getter picks a source dimension
 * for the current part type. It then builds a fresh read-only millimeter property whose value is
 * computed on demand from that dimension, and swaps it into a long-lived decorator so callers keep
 * one object across rebuilds. Trigger collections tie each built property to its source: value
 * changes re-notify and unit changes copy the unit. A part type change rebuilds all six axes
 * inside one scope of the shared notification lock, and Dispose releases triggers, decorators,
 * properties and bounded values.
 */
using System;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;
using Minoza.Model.Display.Palette;
using Minoza.Model.Diagnostic;
using Minoza.Model.Inspection;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Property;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Layout.Scans
{
    /// <summary>
    /// Implements the scan plan configuration over one ultrasound controller; most members forward
    /// to the controller and several return null.
    /// </summary>
    internal sealed class ScanPlanScanConfiguration : IScanPlanConfiguration, IDisposable
    {
        /// <summary>
        /// Resolution in millimeters for the computed axis values: getter results are rounded to
        /// it, and the bounded values are given it as their fixed resolution.
        /// </summary>
        private const double DistanceResolution = 1e-10;

        /// <summary>
        /// Default lower edge of the TFM amplitude axis in decibels, below the 0 dB maximum
        /// boundary set in the constructor.
        /// </summary>
        private const double TfmAimAmplitudeAxisStartDefault = -15.0;
        /// <summary>
        /// Default TFM amplitude span in decibels; with the default start, start plus range is 0
        /// dB.
        /// </summary>
        private const double TfmAimAmplitudeAxisRangeDefault = 15.0;

        private readonly IInternalUltrasoundController _ultrasoundController;

        /// <summary>
        /// Trigger collections returned by CreateProperty for the current axis properties; each is
        /// stopped before its property is replaced or disposed, so the source no longer notifies a
        /// dead property.
        /// </summary>
        private PropertyChangedActionTriggerCollection _depthStartTrigger;
        private PropertyChangedActionTriggerCollection _depthRangeTrigger;
        private PropertyChangedActionTriggerCollection _indexStartTrigger;
        private PropertyChangedActionTriggerCollection _indexRangeTrigger;
        private PropertyChangedActionTriggerCollection _scanStartTrigger;
        private PropertyChangedActionTriggerCollection _scanRangeTrigger;
        /// <summary>
        /// Watches the specimen part type and rebuilds all axes when it changes; created in the
        /// constructor, so it is active before any axis is read.
        /// </summary>
        private readonly PropertyChangeActionTrigger _specimenPartTypeListener;

        /// <summary>
        /// Wrappers handed out by the axis getters; each is created on first use and afterwards
        /// only given a new source, so references held by callers stay valid across rebuilds.
        /// </summary>
        private NumericPropertyDecorator<double> _depthStartDecorator;
        private NumericPropertyDecorator<double> _depthRangeDecorator;
        private NumericPropertyDecorator<double> _indexStartDecorator;
        private NumericPropertyDecorator<double> _indexRangeDecorator;
        private NumericPropertyDecorator<double> _scanStartDecorator;
        private NumericPropertyDecorator<double> _scanRangeDecorator;
        /// <summary>
        /// Lock given to all six decorators; OnSpecimenPartTypeChanged holds one scope of it across
        /// every rebuild.
        /// </summary>
        private readonly NotificationLock _decoratorNotificationLock;

        /// <summary>
        /// Bounded decibel values behind the TFM amplitude properties, built once in the
        /// constructor and disposed after their properties.
        /// </summary>
        private readonly BoundedValue<double> _tfmAimAmplitudeAxisStartValue;
        private readonly NumericProperty<double> _tfmAimAmplitudeAxisStart;
        private readonly BoundedValue<double> _tfmAimAmplitudeAxisRangeValue;
        private readonly NumericProperty<double> _tfmAimAmplitudeAxisRange;

        /// <summary>
        /// Current axis properties, replaced on every getter call; each wraps a read-only bounded
        /// value that is disposed separately.
        /// </summary>
        private NumericProperty<double> _depthAxisStart;
        private NumericProperty<double> _depthAxisRange;
        private NumericProperty<double> _indexAxisStart;
        private NumericProperty<double> _indexAxisRange;
        private NumericProperty<double> _scanAxisStart;
        private NumericProperty<double> _scanAxisRange;

        /// <summary>
        /// Reads the part type from the specimen on each access, so the Choose methods see the
        /// current value.
        /// </summary>
        private PartType PartType => _ultrasoundController.Specimen.PartType.Value;

        #region IScanPlanConfiguration
        #region IScanConfiguration
        public IInternalDevices Devices => _ultrasoundController.InternalDevices;
        public IInternalSpecimen Specimen => _ultrasoundController.InternalSpecimen;
        /// <summary>
        /// Groups of the device at index 0 of the controller's device list.
        /// </summary>
        public IInternalGroups Groups => _ultrasoundController.InternalDevices.InternalItems[0].InternalGroups;
        /// <summary>
        /// Each axis read rebuilds its underlying property and returns the same decorator, so a
        /// second read disposes the property built by the first.
        /// </summary>
        public INumericProperty<double> DepthAxisStart => GetDepthAxisStart();
        public INumericProperty<double> DepthAxisRange => GetDepthAxisRange();
        public INumericProperty<double> IndexAxisStart => GetIndexAxisStart();
        public INumericProperty<double> IndexAxisRange => GetIndexAxisRange();
        public INumericProperty<double> ScanAxisStart => GetScanAxisStart();
        public INumericProperty<double> ScanAxisRange => GetScanAxisRange();
        /// <summary>
        /// Not provided by this configuration; returns null.
        /// </summary>
        public IChoiceProperty<IContext> CurrentContext => null;
        public ScanOrientation ScanOrientation => GetScanOrientation();
        /// <summary>
        /// Set once from the constructor argument.
        /// </summary>
        public IValueProperty<bool> IsGroupProbeVisualizationModeCurrent { get; }
        #endregion
        public INumericProperty<double> TfmAimAmplitudeAxisStart => _tfmAimAmplitudeAxisStart;
        public INumericProperty<double> TfmAimAmplitudeAxisRange => _tfmAimAmplitudeAxisRange;
        /// <summary>
        /// PalettesState, TargetGroup, GroupSelector, ShowCursors and ShowCursorValues are not
        /// provided here and return null.
        /// </summary>
        public IPalettesState PalettesState => null;
        public IPalettes Palettes => _ultrasoundController.Palettes;
        public IInternalGroup TargetGroup => null;
        public IChoiceProperty<IGroup> GroupSelector => null;
        public IValueProperty<bool> ShowCursors => null;
        public IValueProperty<bool> ShowCursorValues => null;
        /// <summary>
        /// Reads the probe preview value from the display settings on each access.
        /// </summary>
        public IProbeData CustomProbe => _ultrasoundController.DisplaySettings.ProbePreview.Value;
        public IInternalDisplaySettings DisplaySettings => _ultrasoundController.InternalDisplaySettings;
        public IInternalGlobalPatch GlobalPatch => _ultrasoundController.InternalInspection.InternalPatch;
        public IInternalInspection Inspection => _ultrasoundController.InternalInspection;
        #endregion

        /// <summary>
        /// Only stores the controller and builds the TFM properties and the part type listener;
        /// axis properties and decorators are built lazily by the first getter call or part type
        /// change.
        /// </summary>
        public ScanPlanScanConfiguration(IInternalUltrasoundController ultrasoundController, IValueProperty<bool> isGroupProbeVisualizationModeCurrent)
        {
            _ultrasoundController = ultrasoundController;
            IsGroupProbeVisualizationModeCurrent = isGroupProbeVisualizationModeCurrent;

            _decoratorNotificationLock = new NotificationLock(PropertyBuilderPool.Instance.NotificationLock);
            _specimenPartTypeListener = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(Specimen.PartType, OnSpecimenPartTypeChanged);

            // Start is capped at 0 dB and defaults to -15 dB.
            _tfmAimAmplitudeAxisStartValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                                                                      .SetMaximumBoundary(0)
                                                                      .SetUnitType(UnitType.Decibel)
                                                                      .SetValue(TfmAimAmplitudeAxisStartDefault)
                                                                      .BuildResult();
            _tfmAimAmplitudeAxisStart = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                                                                      .SetUnit(UnitType.Decibel)
                                                                      .SetSourceValue(_tfmAimAmplitudeAxisStartValue)
                                                                      .BuildResult();

            // Range has a minimum of double.Epsilon, the smallest positive double, so zero and
            // negative spans fall outside its bounds.
            _tfmAimAmplitudeAxisRangeValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                                                                      .SetMinimumBoundary(double.Epsilon)
                                                                      .SetUnitType(UnitType.Decibel)
                                                                      .SetValue(TfmAimAmplitudeAxisRangeDefault)
                                                                      .BuildResult();
            _tfmAimAmplitudeAxisRange = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>()
                                                                      .SetUnit(UnitType.Decibel)
                                                                      .SetSourceValue(_tfmAimAmplitudeAxisRangeValue)
                                                                      .BuildResult();
        }

        #region IDisposable
        /// <summary>
        /// Disposes the lock and the part type listener first, then stops triggers so sources stop
        /// notifying. After that it disposes decorators, then the axis properties, and finally the
        /// bounded values beneath them. Null checks cover axes that were never read.
        /// </summary>
        public void Dispose()
        {
            _decoratorNotificationLock?.Dispose();
            _specimenPartTypeListener.Dispose();

            _depthStartTrigger?.StopAllListening();
            _depthRangeTrigger?.StopAllListening();
            _indexStartTrigger?.StopAllListening();
            _indexRangeTrigger?.StopAllListening();
            _scanStartTrigger?.StopAllListening();
            _scanRangeTrigger?.StopAllListening();

            _depthStartDecorator?.Dispose();
            _depthRangeDecorator?.Dispose();
            _indexStartDecorator?.Dispose();
            _indexRangeDecorator?.Dispose();
            _scanStartDecorator?.Dispose();
            _scanRangeDecorator?.Dispose();

            _depthAxisStart?.Dispose();
            _depthAxisRange?.Dispose();
            _indexAxisStart?.Dispose();
            _indexAxisRange?.Dispose();
            _scanAxisStart?.Dispose();
            _scanAxisRange?.Dispose();

            (_depthAxisStart?.BoundedValue as IDisposable)?.Dispose();
            (_depthAxisRange?.BoundedValue as IDisposable)?.Dispose();
            (_indexAxisStart?.BoundedValue as IDisposable)?.Dispose();
            (_indexAxisRange?.BoundedValue as IDisposable)?.Dispose();
            (_scanAxisStart?.BoundedValue as IDisposable)?.Dispose();
            (_scanAxisRange?.BoundedValue as IDisposable)?.Dispose();

            // Each TFM property is disposed before the bounded value it was built over.
            _tfmAimAmplitudeAxisStart?.Dispose();
            _tfmAimAmplitudeAxisStartValue?.Dispose();
            _tfmAimAmplitudeAxisRange?.Dispose();
            _tfmAimAmplitudeAxisRangeValue?.Dispose();
        }
        #endregion

        /// <summary>
        /// Runs the six getters only to rebuild; the returned decorators are ignored, and any
        /// decorator not yet created is created here. All six swaps happen within a single scope of
        /// the lock the decorators share.
        /// </summary>
        private void OnSpecimenPartTypeChanged(PartType partType)
        {
            using (_decoratorNotificationLock.GetLockedScope())
            {
                GetDepthAxisStart();
                GetDepthAxisRange();
                GetIndexAxisStart();
                GetIndexAxisRange();
                GetScanAxisStart();
                GetScanAxisRange();
            }
        }

        /// <summary>
        /// The depth start getter is 0 for every part type, so the start is the source times -0.1:
        /// a 20 mm plate thickness gives -2 mm.
        /// </summary>
        private INumericProperty<double> GetDepthAxisStart()
        {
            var sourceProperty = ChoosePartDepthStartAndRange(out var startGetterInMillimeter);
            // The old trigger stops first, then the old property and its bounded value are
            // disposed, before the replacement is built.
            _depthStartTrigger?.StopAllListening();
            _depthAxisStart?.Dispose();
            (_depthAxisStart?.BoundedValue as IDisposable)?.Dispose();
            _depthAxisStart = CreateProperty(startGetterInMillimeter, sourceProperty, -0.1, nameof(GetDepthAxisStart), out _depthStartTrigger);
            return Decorate(ref _depthStartDecorator, _depthAxisStart);
        }

        /// <summary>
        /// The source serves as both start and range here, so the value is the source plus 20
        /// percent of itself. For example, 20 mm gives 24 mm, and with the -2 mm start the axis
        /// ends at 22 mm, 10 percent beyond each face.
        /// </summary>
        private INumericProperty<double> GetDepthAxisRange()
        {
            var sourceProperty = ChoosePartDepthStartAndRange(out _);
            _depthRangeTrigger?.StopAllListening();
            _depthAxisRange?.Dispose();
            (_depthAxisRange?.BoundedValue as IDisposable)?.Dispose();
            _depthAxisRange = CreateProperty(sourceProperty, sourceProperty, +0.2, nameof(DepthAxisRange), out _depthRangeTrigger);
            return Decorate(ref _depthRangeDecorator, _depthAxisRange);
        }

        /// <summary>
        /// Picks the dimension spanning depth: plate thickness, pipe thickness when the specimen is
        /// a plate for a pipe, otherwise pipe outer diameter, or bar diameter. Every branch yields
        /// a 0 mm start.
        /// </summary>
        private INumericProperty<double> ChoosePartDepthStartAndRange(out Func<double> startGetterInMillimeter)
        {
            var specimen = _ultrasoundController.Specimen;

            switch (PartType)
            {
                case PartType.Plate:
                    startGetterInMillimeter = () => 0.0;
                    return specimen.Plate.Thickness;
                case PartType.Pipe:
                case PartType.CurvedPlate:
                    if (specimen.IsPlateForPipe)
                    {
                        startGetterInMillimeter = () => 0.0;
                        return specimen.Pipe.Thickness;
                    }
                    startGetterInMillimeter = () => 0.0;
                    return specimen.Pipe.OuterDiameter;
                case PartType.Bar:
                    startGetterInMillimeter = () => 0.0;
                    return specimen.Bar.Diameter;
                // Part types other than Plate, Pipe, CurvedPlate and Bar throw ArgumentException,
                // which also fails the part type change handler.
                default:
                    throw new ArgumentException("Invalid part type");
            }
        }

        /// <summary>
        /// The start is minus half the source minus 10 percent of it, which is -0.6 times the
        /// source: a 100 mm plate width gives -50 - 10 = -60 mm.
        /// </summary>
        private INumericProperty<double> GetIndexAxisStart()
        {
            var sourceProperty = ChoosePartIndexStartAndRange(out var startGetterInMillimeter);
            _indexStartTrigger?.StopAllListening();
            _indexAxisStart?.Dispose();
            (_indexAxisStart?.BoundedValue as IDisposable)?.Dispose();
            _indexAxisStart = CreateProperty(startGetterInMillimeter, sourceProperty, -0.1, nameof(IndexAxisStart), out _indexStartTrigger);
            return Decorate(ref _indexStartDecorator, _indexAxisStart);
        }

        /// <summary>
        /// The range is 1.2 times the source: a 100 mm width gives 120 mm, so with the -60 mm start
        /// the axis spans -60 to 60 mm around 0.
        /// </summary>
        private INumericProperty<double> GetIndexAxisRange()
        {
            var sourceProperty = ChoosePartIndexStartAndRange(out _);
            _indexRangeTrigger?.StopAllListening();
            _indexAxisRange?.Dispose();
            (_indexAxisRange?.BoundedValue as IDisposable)?.Dispose();
            _indexAxisRange = CreateProperty(sourceProperty, sourceProperty, +0.2, nameof(IndexAxisRange), out _indexRangeTrigger);
            return Decorate(ref _indexRangeDecorator, _indexAxisRange);
        }

        /// <summary>
        /// Picks plate width, pipe outer diameter for pipes and curved plates, or bar diameter.
        /// Each start getter is minus half that dimension in millimeters.
        /// </summary>
        private INumericProperty<double> ChoosePartIndexStartAndRange(out Func<double> startGetterInMillimeter)
        {
            var specimen = _ultrasoundController.Specimen;

            switch (PartType)
            {
                case PartType.Plate:
                    var width = specimen.Plate.Width;
                    // The lambda captures the property, not its value, so the half width is
                    // recomputed in millimeters from the current value and unit on every read.
                    startGetterInMillimeter = () => UnitUtils.Convert(-(width.Value / 2.0), width.Unit, UnitType.Millimeter);
                    return width;
                case PartType.Pipe:
                case PartType.CurvedPlate:
                    var outerDiameter = specimen.Pipe.OuterDiameter;
                    startGetterInMillimeter = () => UnitUtils.Convert(-(outerDiameter.Value / 2.0), outerDiameter.Unit, UnitType.Millimeter);
                    return outerDiameter;
                case PartType.Bar:
                    var diameter = specimen.Bar.Diameter;
                    startGetterInMillimeter = () => UnitUtils.Convert(-(diameter.Value / 2.0), diameter.Unit, UnitType.Millimeter);
                    return diameter;
                default:
                    throw new ArgumentException("Invalid part type");
            }
        }

        /// <summary>
        /// Same -0.6 factor along the length: a 500 mm plate length gives a -300 mm start.
        /// </summary>
        private INumericProperty<double> GetScanAxisStart()
        {
            var sourceProperty = ChoosePartScanStartAndRange(out var startGetterInMillimeter);
            _scanStartTrigger?.StopAllListening();
            _scanAxisStart?.Dispose();
            (_scanAxisStart?.BoundedValue as IDisposable)?.Dispose();
            _scanAxisStart = CreateProperty(startGetterInMillimeter, sourceProperty, -0.1, nameof(ScanAxisStart), out _scanStartTrigger);
            return Decorate(ref _scanStartDecorator, _scanAxisStart);
        }

        /// <summary>
        /// The range is 1.2 times the length: 500 mm gives 600 mm, so the axis spans -300 to 300
        /// mm.
        /// </summary>
        private INumericProperty<double> GetScanAxisRange()
        {
            var sourceProperty = ChoosePartScanStartAndRange(out _);
            _scanRangeTrigger?.StopAllListening();
            _scanAxisRange?.Dispose();
            (_scanAxisRange?.BoundedValue as IDisposable)?.Dispose();
            _scanAxisRange = CreateProperty(sourceProperty, sourceProperty, +0.2, nameof(ScanAxisRange), out _scanRangeTrigger);
            return Decorate(ref _scanRangeDecorator, _scanAxisRange);
        }
        
        /// <summary>
        /// Picks the length of the plate, of the pipe for pipes and curved plates, or of the bar,
        /// with a start at minus half of it.
        /// </summary>
        private INumericProperty<double> ChoosePartScanStartAndRange(out Func<double> startGetterInMillimeter)
        {
            var specimen = _ultrasoundController.Specimen;

            switch (PartType)
            {
                case PartType.Plate:
                    var plateLength = specimen.Plate.Length;
                    startGetterInMillimeter = () => UnitUtils.Convert(-(plateLength.Value / 2.0), plateLength.Unit, UnitType.Millimeter);
                    return plateLength;
                case PartType.Pipe:
                case PartType.CurvedPlate:
                    var pipeLength = specimen.Pipe.Length;
                    startGetterInMillimeter = () => UnitUtils.Convert(-(pipeLength.Value / 2.0), pipeLength.Unit, UnitType.Millimeter);
                    return pipeLength;
                case PartType.Bar:
                    var barLength = specimen.Bar.Length;
                    startGetterInMillimeter = () => UnitUtils.Convert(-(barLength.Value / 2.0), barLength.Unit, UnitType.Millimeter);
                    return barLength;
                default:
                    throw new ArgumentException("Invalid part type");
            }
        }

        /// <summary>
        /// The first call creates the decorator over the new source with the shared lock and stores
        /// it through the ref. Later calls swap its source, so each axis keeps returning one object
        /// across rebuilds.
        /// </summary>
        private INumericProperty<double> Decorate(ref NumericPropertyDecorator<double> decorator, INumericProperty<double> source)
        {
            if (decorator == null)
            {
                decorator = new NumericPropertyDecorator<double>(source, _decoratorNotificationLock);
            }
            else
            {
                decorator.SwapSource(source);
            }
            return decorator;
        }

        /// <summary>
        /// Converts from the property's own unit, because source dimensions may carry any unit
        /// while computed axis values are in millimeters.
        /// </summary>
        private static double GetValueInMillimeter(INumericProperty<double> property)
        {
            return UnitUtils.Convert(property.Value, property.Unit, UnitType.Millimeter);
        }

        /// <summary>
        /// Overload used for ranges, with the start read from a property: the getter adds the
        /// offset times the range, both in millimeters, and rounds to DistanceResolution.
        /// </summary>
        private static NumericProperty<double> CreateProperty(INumericProperty<double> startProperty, INumericProperty<double> rangeProperty, double percentageOffset, string propertyName, out PropertyChangedActionTriggerCollection actionTrigger)
        {
            return CreateProperty(rangeProperty, () => Rounding.RoundToResolution(GetValueInMillimeter(startProperty) + (GetValueInMillimeter(rangeProperty) * percentageOffset), DistanceResolution), propertyName, out actionTrigger);
        }

        /// <summary>
        /// Overload used for starts, with the start from a getter that already returns millimeters.
        /// </summary>
        private static NumericProperty<double> CreateProperty(Func<double> valueGetterInMillimeter, INumericProperty<double> rangeProperty, double percentageOffset, string propertyName, out PropertyChangedActionTriggerCollection actionTrigger)
        {
            return CreateProperty(rangeProperty, () => Rounding.RoundToResolution(valueGetterInMillimeter() + (GetValueInMillimeter(rangeProperty) * percentageOffset), DistanceResolution), propertyName, out actionTrigger);
        }

        /// <summary>
        /// Builds a read-only millimeter bounded value fed by the getter and wraps it in a numeric
        /// property shown in the source's unit. Only the given source is watched, so changes to
        /// anything else the getter reads would not re-notify; the getters here read only that
        /// source.
        /// </summary>
        private static NumericProperty<double> CreateProperty(INumericProperty<double> sourceProperty, Func<double> getterInMillimeter, string propertyName, out PropertyChangedActionTriggerCollection actionTriggers)
        {
            var logger = new Action<string>(DiagnosticSingleton.HandlePropertyLogging);
            // The read-only value holds the getter rather than a stored number, so each read
            // reflects the current source.
            var start = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>(logger)
                .SetValue(getterInMillimeter)
                .SetFixedResolution(DistanceResolution)
                .SetReadOnly(true)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult(propertyName + "_Value");

            // The property's unit starts as the source's unit, while the bounded value stays in
            // millimeters.
            var sourceProperty_ = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(logger)
                .SetSourceValue(start)
                .SetUnit(sourceProperty.Unit)
                .BuildResult(propertyName + "_Property");

            // A source value change sets nothing; because the value comes from the getter, the
            // bounded value is only told to notify.
            var value_ValueChangeTrigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(sourceProperty, (double sourceValue) => {
                start.NotifyValuePropertyChanged();
            });
            // Keeps the displayed unit in step with the source's unit.
            var unit_ActionTrigger = PropertyChangeActionTriggerFactory.CreateUnitActionTrigger(sourceProperty, (UnitType unit) => {
                sourceProperty_.Unit = unit;
            });
            // Both triggers go back to the caller, which stops them before replacing or disposing
            // this property.
            actionTriggers = new PropertyChangedActionTriggerCollection { value_ValueChangeTrigger, unit_ActionTrigger };

            return sourceProperty_;
        }

        /// <summary>
        /// Plate is axial; pipe and curved plate use the pipe's scan orientation and bar the bar's.
        /// Other part types throw NotSupportedException here, unlike the ArgumentException of the
        /// Choose methods.
        /// </summary>
        private ScanOrientation GetScanOrientation()
        {
            var specimen = _ultrasoundController.Specimen;

            switch (specimen.PartType.Value)
            {
                case PartType.Plate:
                    return ScanOrientation.Axial;
                case PartType.Pipe:
                case PartType.CurvedPlate:
                    return specimen.Pipe.ScanOrientation.Value;
                case PartType.Bar:
                    return specimen.Bar.ScanOrientation.Value;
                default:
                    throw new NotSupportedException("Invalid part type");
            }
        }
    }
}
