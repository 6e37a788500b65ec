/*
 * Wraps a business-core beam positioning record in presentation properties for the refracted
 * angle, three skews and the scan and index offsets. Each property is built once in the
 * constructor through the pooled property builder and tagged with debug information. The scan
 * offset's step list is not fixed but derived from the source resolution: it is set at
 * construction from the user's distance unit, recomputed by SetScanOffsetIncrement, and recomputed
 * again whenever the source raises ResolutionChanged. Dispose releases the six properties and
 * drops that subscription.
 */
using System;
using Minoza.Model.Display;
using Minoza.BusinessCore.FocalLaws;
using Minoza.DataComponent;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Utilities;
using Minoza.Model.Tool;
using Minoza.Model.Diagnostic;
using BaseUtil.Net;

namespace Minoza.Model.Data
{
    /// <summary>
    /// Holds information about beam positioning along with properties for presentation.
    /// </summary>
    public sealed class BeamPositioning : IBeamPositioning, IDisposable
    {
        /// <summary>
        /// Kept after construction because the scan offset resolution and its unit are read from it
        /// again on every increment update, and it owns the event that Dispose unsubscribes from.
        /// </summary>
        private readonly Minoza.BusinessCore.FocalLaws.IBeamPositioning _beamPositioning;
        private readonly NumericProperty<double> _refractedAngle;
        private readonly NumericProperty<double> _skewRelativeToTransducer;
        private readonly NumericProperty<double> _skewRelativeToProbe;
        private readonly NumericProperty<double> _skewRelativeToMechanical;
        private readonly NumericProperty<double> _scanOffset;
        private readonly NumericProperty<double> _indexOffset;

        /// <inheritdoc />
        public INumericProperty<double> RefractedAngle
        {
            get { return _refractedAngle; }
        }

        /// <inheritdoc />
        public double RefractedAngleRelativeToProbe { get; }

        /// <inheritdoc />
        public INumericProperty<double> SkewRelativeToTransducer
        {
            get { return _skewRelativeToTransducer; }
        }

        /// <inheritdoc />
        public INumericProperty<double> SkewRelativeToProbe
        {
            get { return _skewRelativeToProbe; }
        }

        /// <inheritdoc />
        public INumericProperty<double> SkewRelativeToMechanical
        {
            get { return _skewRelativeToMechanical; }
        }

        /// <inheritdoc />
        public INumericProperty<double> ScanOffset
        {
            get { return _scanOffset; }
        }

        /// <inheritdoc />
        public INumericProperty<double> IndexOffset
        {
            get { return _indexOffset; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BeamPositioning"/> class.
        /// </summary>
        /// <param name="beamPositioning">Beam positioning information.</param>
        public BeamPositioning(Minoza.BusinessCore.FocalLaws.IBeamPositioning beamPositioning)
        {
            _beamPositioning = beamPositioning;
            _refractedAngle = CreateRefractedAngleProperty(beamPositioning);
            // Copied once as a plain double rather than wrapped, so later changes in the source
            // value are not reflected here.
            RefractedAngleRelativeToProbe = beamPositioning.RefractedAngleRelativeToProbe;
            _skewRelativeToProbe = CreateSkewRelativeToProbeProperty(beamPositioning);
            _skewRelativeToMechanical = CreateSkewRelativeToMechanicalProperty(beamPositioning);
            _skewRelativeToTransducer = CreateSkewRelativeToTransducerProperty(beamPositioning);
            _scanOffset = CreateScanOffsetProperty(beamPositioning);
            _indexOffset = CreateIndexOffsetProperty(beamPositioning);
            // Subscribed last, after _scanOffset exists, because the handler writes to that
            // property; Dispose removes the same handler.
            _beamPositioning.ScanOffsetRelativeToUniverse.ResolutionChanged += OnScanOffsetResolutionChanged;
        }

        /// <inheritdoc />
        public void SetScanOffsetIncrement(UnitSystem unitSystem)
        {
            // Any unit system other than Metric falls to inches with three decimals, while Metric
            // uses millimetres with two.
            var targetUnitType = unitSystem == UnitSystem.Metric ? UnitType.Millimeter : UnitType.Inch;
            var decimalPlaces = unitSystem == UnitSystem.Metric ? 2 : 3;

            // The step is the source resolution in the target unit, rounded up to three decimals
            // by ConvertValue; a 0.5 mm resolution stays 0.5 in metric, while a 1 mm resolution
            // that converts to about 0.03937 in becomes 0.04.
            var convertedScanOffset = ConvertValue(_beamPositioning.ScanOffsetRelativeToUniverse.Resolution,
                _beamPositioning.ScanOffsetRelativeToUniverse.Unit,
                targetUnitType);

            // The converted resolution is given as a one-entry step list and repeated as the next
            // argument, the same shape CreateScanOffsetProperty uses, with the decimal count
            // chosen above as the last argument.
            _scanOffset.UpdateUnitParameters(targetUnitType, new[] { convertedScanOffset }, convertedScanOffset,
                decimalPlaces);

            // The unit is switched only after the parameters for that unit have been registered.
            _scanOffset.Unit = targetUnitType;
        }

        /// <summary>
        /// Releases all resources used by the current instance of the <see cref="BeamPositioning"/> class.
        /// </summary>
        public void Dispose()
        {
            _refractedAngle?.Dispose();
            _skewRelativeToTransducer?.Dispose();
            _skewRelativeToProbe?.Dispose();
            _skewRelativeToMechanical?.Dispose();
            _scanOffset?.Dispose();
            _indexOffset?.Dispose();
            // Without this, the source's event keeps a reference to this instance and would keep
            // calling SetScanOffsetIncrement on a disposed scan offset property.
            _beamPositioning.ScanOffsetRelativeToUniverse.ResolutionChanged -= OnScanOffsetResolutionChanged;
        }

        private static NumericProperty<double> CreateRefractedAngleProperty(Minoza.BusinessCore.FocalLaws.IBeamPositioning beamPositioning)
        {
            // Every factory here passes the builder an exception callback that routes to
            // DiagnosticSingleton.HandlePropertyLogging plus its own method name; this one is
            // read-only in degrees with steps 1, 5 and 10 and two decimals.
            var result = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>((ex) => DiagnosticSingleton.HandlePropertyLogging(ex), "CreateRefractedAngleProperty")
                .SetSourceValue(beamPositioning.RefractedAngle)
                .SetReadonly(true)
                .SetUnit(UnitType.Degree)
                .AddUnitParameters(UnitType.Degree, new[] { 1.0, 5, 10 }, 1, 2)
                .BuildResult("RefractedAngle");
            result.UpdateDebugInformation(typeof(BeamPositioning).FullName, "CreateRefractedAngleProperty");
            return result;
        }

        private static NumericProperty<double> CreateSkewRelativeToProbeProperty(Minoza.BusinessCore.FocalLaws.IBeamPositioning beamPositioning)
        {
            // Read-only like the refracted angle, but with a single 1-degree step and one decimal.
            var result = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>((ex) => DiagnosticSingleton.HandlePropertyLogging(ex), "CreateSkewRelativeToProbeProperty")
                .SetSourceValue(beamPositioning.SkewRelativeToProbe)
                .SetUnit(UnitType.Degree)
                .SetReadonly(true)
                .AddUnitParameters(UnitType.Degree, new[] { 1.0 }, 1, 1)
                .BuildResult("SkewRelativeToProbe_Property");
            result.UpdateDebugInformation(typeof(BeamPositioning).FullName, "CreateSkewRelativeToProbeProperty");
            return result;
        }

        private static NumericProperty<double> CreateSkewRelativeToMechanicalProperty(Minoza.BusinessCore.FocalLaws.IBeamPositioning beamPositioning)
        {
            // Uses the same single 1-degree step and one decimal as the probe skew, but is not
            // marked read-only.
            var result = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>((ex) => DiagnosticSingleton.HandlePropertyLogging(ex), "CreateSkewRelativeToMechanicalProperty")
                .SetSourceValue(beamPositioning.SkewRelativeToMechanical)
                .SetUnit(UnitType.Degree)
                .AddUnitParameters(UnitType.Degree, new[] { 1.0 }, 1, 1)
                .BuildResult("SkewRelativeToMechanical_Property");
            result.UpdateDebugInformation(typeof(BeamPositioning).FullName, "CreateSkewRelativeToMechanicalProperty");
            return result;
        }

        private static NumericProperty<double> CreateSkewRelativeToTransducerProperty(
            Minoza.BusinessCore.FocalLaws.IBeamPositioning beamPositioning)
        {
            // Shares the 1, 5 and 10 degree steps and two decimals of the refracted angle, without
            // being read-only.
            var result = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>((ex) => DiagnosticSingleton.HandlePropertyLogging(ex), "CreateSkewRelativeToTransducerProperty")
                .SetSourceValue(beamPositioning.SkewRelativeToTransducer)
                .SetUnit(UnitType.Degree)
                .AddUnitParameters(UnitType.Degree, new[] { 1.0, 5, 10 }, 1, 2)
                .BuildResult("SkewRelativeToTransducer");
            result.UpdateDebugInformation(typeof(BeamPositioning).FullName, "CreateSkewRelativeToTransducerProperty");
            return result;
        }

        private static NumericProperty<double> CreateScanOffsetProperty(Minoza.BusinessCore.FocalLaws.IBeamPositioning beamPositioning)
        {
            // set current Unit base on current user preference
            var UnitTypeToSet = Tool.Units.Instance.DistanceUnitType.ChoiceValue.Value;
            // The unit comes from the user's distance unit choice, while the decimal count below
            // follows the current unit system, so both preferences feed this property; the only
            // step is the source resolution converted into that unit.
            var convertedScanOffset = ConvertValue(beamPositioning.ScanOffsetRelativeToUniverse.Resolution,
                beamPositioning.ScanOffsetRelativeToUniverse.Unit,
                UnitTypeToSet);            

            var result = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>((ex) => DiagnosticSingleton.HandlePropertyLogging(ex), "CreateScanOffsetProperty")
                .SetSourceValue(beamPositioning.ScanOffsetRelativeToUniverse)
                .SetUnit(UnitTypeToSet)
                .AddUnitParameters(UnitTypeToSet, new[] { convertedScanOffset }, convertedScanOffset,
                    Tool.Units.Instance.CurrentUnitSystem.Value == UnitSystem.Metric ? 2 : 3)
                .BuildResult("ScanOffset");
            result.UpdateDebugInformation(typeof(BeamPositioning).FullName, "CreateScanOffsetProperty");
            return result;
        }

        private static NumericProperty<double> CreateIndexOffsetProperty(Minoza.BusinessCore.FocalLaws.IBeamPositioning beamPositioning)
        {
            // Unlike the scan offset, both units get fixed step lists here: millimetres 0.01 to 5
            // with 1 as the third argument and two decimals, inches 0.001 to 0.125 with 0.125 and
            // three decimals.
            var result = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>((ex) => DiagnosticSingleton.HandlePropertyLogging(ex), "CreateIndexOffsetProperty")
                .SetSourceValue(beamPositioning.IndexOffsetRelativeToUniverse)
                .SetUnit(Tool.Units.Instance.DistanceUnitType.ChoiceValue)
                .AddUnitParameters(UnitType.Millimeter, new[] { 0.01, 0.1, 1, 5 }, 1, 2)
                .AddUnitParameters(UnitType.Inch, new[] { 0.001, 0.01, 0.05, 0.125 }, 0.125, 3)
                .BuildResult("IndexOffset");
            result.UpdateDebugInformation(typeof(BeamPositioning).FullName, "CreateIndexOffsetProperty");
            return result;
        }

        private static double ConvertValue(double increment, UnitType fromUnit, UnitType toUnit)
        {
            // Multiplying by 1000, taking the ceiling and dividing back rounds up to three
            // decimals, so the step never falls below the converted resolution; 0.03937 becomes
            // 39.37, then 40, then 0.04.
            return Math.Ceiling(UnitUtils.Convert(increment, fromUnit, toUnit) * 1000) / 1000;
        }

        private void OnScanOffsetResolutionChanged(object sender, EventArgs e)
        {
            // Reads the unit system at the moment of the event, so the recomputed step also
            // follows any unit system change made since construction.
            SetScanOffsetIncrement(Tool.Units.Instance.CurrentUnitSystem.Value);
        }
    }
}
