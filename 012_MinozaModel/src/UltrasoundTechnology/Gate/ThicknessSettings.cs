/*
 * Holds the thickness context for gate measurements: the specimen's current thickness, a pair of
 * minimum and maximum limits in millimetres, and the chosen thickness source. The limits are
 * bounded values whose setter delegates keep the minimum below the maximum by at least 0.01 mm,
 * unless a bulk load raises a flag that skips that clamp. When the specimen reports a change and
 * its thickness differs from the last one seen, both limits are reset from that thickness.
 * ApplySetup and ExtractSetup move the limits and the source to and from ThicknessSettingsSetup,
 * matching the stored gate, peak and event against the source's available choices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.File;
using Minoza.Model.Setup;
using Minoza.Model.Setup.Enums;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Sizing;
using SetupEnumsConverter = Minoza.Model.File.SetupEnumsConverter;
using Comparison = BaseUtil.Net.Math.Comparison;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;

namespace Minoza.Model.UltrasoundTechnology.Gate
{
    public sealed class ThicknessSettings : IThicknessSettings, IInternalThicknessSettings, IDisposable
    {
        /// <summary>
        /// Backing storage that the bounded values' getter and setter delegates read and write;
        /// these defaults stand when no setup is given.
        /// </summary>
        private double _thicknessMinValue = 3.75;
        private double _thicknessMaxValue = 15.75;

        /// <summary>
        /// Smallest gap kept between minimum and maximum, and also the finest millimetre step
        /// offered by both properties.
        /// </summary>
        private const double MinimumMinMaxThicknessDeltaInMillimeters = 0.01;
        /// <summary>
        /// Hard range for both limits, set as the full boundary of each bounded value.
        /// </summary>
        private const double MinimumMinMaxThicknessInMillimeters = 0.05;
        private const double MaximumMinMaxThicknessInMillimeters = 100000.0;
        /// <summary>
        /// Multipliers applied to a new specimen thickness t; for t = 20 mm the minimum becomes 20
        /// × 0.25 = 5 mm and the maximum 20 × 0.05 + 20 = 21 mm.
        /// </summary>
        private const double DefaultThicknessMultiplierMin = 0.25;
        private const double DefaultThicknessMultiplierMax = 0.05;

        private BaseUtil.Net.Value.Presentation.NumericProperty<double> _thicknessMinimum;
        private BaseUtil.Net.Value.Presentation.NumericProperty<double> _thicknessMaximum;
        private BaseUtil.Net.Value.BoundedValue<double> _minimumThicknessValue;
        private BaseUtil.Net.Value.BoundedValue<double> _maximumThicknessValue;
        /// <summary>
        /// Thickness seen at registration or at the last applied change, so repeated specimen
        /// events with the same thickness leave user-set limits alone.
        /// </summary>
        private double _lastThickness;
        /// <summary>
        /// Raised only inside SetThicknessLimitsWithoutClamping; tells both setters to store values
        /// without the min/max clamp.
        /// </summary>
        private bool _isLoadingSetup;
        private readonly IObservableValue<ISpecimen> _specimen;

        /// <summary>
        /// Pipe and curved plate both read the pipe geometry's thickness and plate reads the
        /// plate's; bar, any other part type and a missing specimen give null, and the handlers
        /// here then skip the limit update.
        /// </summary>
        public IBoundedValue<double> Thickness
        {
            get
            {
                if (_specimen?.Value is null)
                    return null;

                switch (_specimen.Value.PartType.Value)
                {
                    case PartType.Pipe:
                    case PartType.CurvedPlate:
                        return _specimen.Value.Pipe.Thickness;
                    case PartType.Plate:
                        return _specimen.Value.Plate.Thickness;
                    case PartType.Bar:
                    default:
                        return null;
                }
            }
        }

        public INumericProperty<double> ThicknessMinimum
        {
            get { return _thicknessMinimum; }
        }

        public INumericProperty<double> ThicknessMaximum
        {
            get { return _thicknessMaximum; }
        }

        public IBoundedValue<double> MinimumThicknessValue
        {
            get { return _minimumThicknessValue; }
        }

        public IBoundedValue<double> MaximumThicknessValue
        {
            get { return _maximumThicknessValue; }
        }

        public ChoiceValue<IThicknessSource> ThicknessSource { get; }

        /// <summary>
        /// Properties are built before the specimen event is hooked, because the handler writes
        /// through the bounded values.
        /// </summary>
        internal ThicknessSettings(
            ThicknessSettingsSetup setup,
            ChoiceValue<IThicknessSource> thicknessSource,
            IObservableValue<ISpecimen> specimen)
        {
            ThicknessSource = thicknessSource;
            _specimen = specimen;
            
            InitializeProperties(setup);
            RegisterSpecimen();
        }

        private void InitializeProperties(ThicknessSettingsSetup setup)
        {
            // Limits are built first so the source setup runs on a complete object; a null setup
            // keeps the default limits and the source's current value.
            InitializeThicknessMinMaxProperties(setup);

            if (setup != null)
                ApplyThicknessSourceSetup(setup.ThicknessSource);
        }

        private void InitializeThicknessMinMaxProperties(ThicknessSettingsSetup setup)
        {
            // Both builders come from shared pools and each is reused for the minimum and then the
            // maximum.
            var boundedValueBuilder = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>();
            var numericPropertyBuilder = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>();
            numericPropertyBuilder.NotificationLock = NotificationLockProvider.Instance.PropertyChangedLock;

            // Setup values go straight into the backing fields, bypassing the clamping setters.
            if (setup != null)
            {
                _thicknessMinValue = setup.MinimumThickness;
                _thicknessMaxValue = setup.MaximumThickness;
            }

            //MinimumThickness
            _minimumThicknessValue = boundedValueBuilder
                .SetValue(() => _thicknessMinValue, SetMinThickness)
                .SetFullBoundary(MinimumMinMaxThicknessInMillimeters, MaximumMinMaxThicknessInMillimeters)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();

            // Wraps the millimetre bounded value for display in the current distance unit, with
            // separate step lists for millimetres and inches.
            _thicknessMinimum = numericPropertyBuilder
                .SetSourceValue(_minimumThicknessValue)
                .SetUnit(Tool.Units.Instance.DistanceUnitType.ChoiceValue)
                .AddUnitParameters(UnitType.Millimeter,
                    new List<double>
                    {
                        MinimumMinMaxThicknessDeltaInMillimeters,
                        0.1,
                        1.0,
                        10.0
                    }, MinimumMinMaxThicknessDeltaInMillimeters, 2)
                .AddUnitParameters(UnitType.Inch,
                    new List<double>
                    {
                        0.001,
                        0.005,
                        0.05,
                        0.5,
                        1.0
                    }, 0.001, 3)
                .BuildResult("ThicknessMinimum");
            _thicknessMinimum.UpdateDebugInformation(GetType().FullName, "InitializeThicknessMinMaxProperties");

            //MaximumThickness
            _maximumThicknessValue = boundedValueBuilder
                .SetValue(() => _thicknessMaxValue, SetMaxThickness)
                .SetFullBoundary(MinimumMinMaxThicknessInMillimeters, MaximumMinMaxThicknessInMillimeters)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult();

            // Reset clears the configuration left by the minimum property before the same pooled
            // builder is reused.
            _thicknessMaximum = numericPropertyBuilder
                .Reset()
                .SetSourceValue(_maximumThicknessValue)
                .SetUnit(Tool.Units.Instance.DistanceUnitType.ChoiceValue)
                .AddUnitParameters(UnitType.Millimeter,
                    new List<double>
                    {
                        MinimumMinMaxThicknessDeltaInMillimeters,
                        0.1,
                        1.0,
                        10.0
                    }, MinimumMinMaxThicknessDeltaInMillimeters, 2)
                .AddUnitParameters(UnitType.Inch,
                    new List<double>
                    {
                        0.001,
                        0.005,
                        0.05,
                        0.5,
                        1.0
                    }, 0.001, 3)
                .BuildResult("ThicknessMaximum");
            _thicknessMaximum.UpdateDebugInformation(GetType().FullName, "InitializeThicknessMinMaxProperties");
        }

        /// <summary>
        /// Clamps the new minimum to at most maximum minus 0.01 mm; with maximum 15.75 a request of
        /// 20 stores 15.74, while a request of 3 is kept.
        /// </summary>
        private void SetMinThickness(double thickness)
        {
            if (_thicknessMinValue == thickness)
                return;

            // During a bulk load the value is stored unclamped, since the maximum may not hold its
            // new value yet.
            if (_isLoadingSetup)
            {
                _thicknessMinValue = thickness;
                return;
            }

            _thicknessMinValue = Math.Min(_thicknessMaximum.BoundedValue.Value - MinimumMinMaxThicknessDeltaInMillimeters, thickness);
        }

        /// <summary>
        /// Mirror of SetMinThickness: the new maximum is raised to at least minimum plus 0.01 mm;
        /// with minimum 3.75 a request of 2 stores 3.76.
        /// </summary>
        private void SetMaxThickness(double thickness)
        {
            if (_thicknessMaxValue == thickness)
                return;

            if (_isLoadingSetup && _thicknessMinValue != thickness)
            {
                _thicknessMaxValue = thickness;
                return;
            }

            _thicknessMaxValue = Math.Max(_thicknessMinimum.BoundedValue.Value + MinimumMinMaxThicknessDeltaInMillimeters, thickness);
        }

        /// <summary>
        /// Unhooks first so a repeat call cannot subscribe the handler twice; with no specimen
        /// value nothing is subscribed at all.
        /// </summary>
        private void RegisterSpecimen()
        {
            UnregisterSpecimen();

            if (_specimen?.Value is null)
                return;

            _specimen.ValueChanged += OnSpecimenValueChanged;

            // Seeds the last thickness so the first change event resets limits only if the
            // thickness really moved.
            if (Thickness is not null)
                _lastThickness = Thickness.Value;
        }

        private void UnregisterSpecimen()
        {
            if (_specimen?.Value is null)
                return;

            _specimen.ValueChanged -= OnSpecimenValueChanged;
        }

        private void OnSpecimenValueChanged(object sender, EventArgs e)
        {
            var currentThickness = Thickness;
            if (currentThickness is null)
                return;

            // Approximate equality absorbs rounding noise, so only a real thickness change
            // overwrites the limits.
            var currentThicknessInMilimeters = currentThickness.Value;
            if (Comparison.AreApproximatelyEqual(currentThicknessInMilimeters, _lastThickness))
                return;

            // Both limits are set without the mutual clamps, which holds because
            // 1.05×t is always above 0.25×t for positive t.
            SetThicknessLimitsWithoutClamping(
                currentThicknessInMilimeters * DefaultThicknessMultiplierMin,
                currentThicknessInMilimeters * DefaultThicknessMultiplierMax + currentThicknessInMilimeters);
            // Recorded after the limits are set, so the next event compares against this
            // thickness.
            _lastThickness = currentThicknessInMilimeters;
        }

        /// <summary>
        /// Sets the minimum, then the maximum, with the loading flag raised so SetMinThickness and
        /// SetMaxThickness skip their mutual clamps (a maximum equal to the new minimum is still
        /// clamped).
        /// </summary>
        private void SetThicknessLimitsWithoutClamping(double minimumThickness, double maximumThickness)
        {
            // The minimum is written before the maximum, so SetMaxThickness's fallback clamp reads
            // the new minimum.
            _isLoadingSetup = true;
            _minimumThicknessValue.SetValue(minimumThickness);
            _maximumThicknessValue.SetValue(maximumThickness);
            _isLoadingSetup = false;
        }

        /// <summary>
        /// Limits are applied before the thickness source; the optional gates list, indexed by gate
        /// id, supplies the peak types used to match the source.
        /// </summary>
        public void ApplySetup(
            ThicknessSettingsSetup setup,
            IReadOnlyList<IGate> gates = null)
        {
            if (setup is null)
                return;

            SetThicknessLimitsWithoutClamping(setup.MinimumThickness, setup.MaximumThickness);

            ApplyThicknessSourceSetup(setup.ThicknessSource, gates);
        }

        /// <summary>
        /// Unhooks the specimen handler and disposes both numeric properties.
        /// </summary>
        public void Dispose()
        {
            UnregisterSpecimen();

            _thicknessMinimum?.Dispose();
            _thicknessMaximum?.Dispose();
        }

        /// <summary>
        /// Reads the limits through the bounded values; the source is included only when one is
        /// selected.
        /// </summary>
        public ThicknessSettingsSetup ExtractSetup()
        {
            var thicknessSettingsSetup = new ThicknessSettingsSetup
            {
                MinimumThickness = _minimumThicknessValue.Value,
                MaximumThickness = _maximumThicknessValue.Value
            };

            if (ThicknessSource?.Value is not null)
                thicknessSettingsSetup.ThicknessSource = ExtractSetup(ThicknessSource.Value);

            return thicknessSettingsSetup;
        }

        /// <summary>
        /// Each measure is optional; a missing second measure leaves the Second fields of the setup
        /// unset, which ApplyThicknessSourceSetup reads as a single-measure source.
        /// </summary>
        public static ThicknessSourceSetup ExtractSetup(IThicknessSource thicknessSource)
        {
            if (thicknessSource is null)
                return null;

            var thicknessMeasure1 = thicknessSource.Measure1;
            var thicknessMeasure2 = thicknessSource.Measure2;

            var thicknessSourceSetup = new ThicknessSourceSetup();

            if (thicknessMeasure1 is not null)
            {
                thicknessSourceSetup.FirstGateId = SetupEnumsConverter.Convert(thicknessMeasure1.Gate);
                thicknessSourceSetup.FirstPeakType = SetupEnumsConverter.Convert(thicknessMeasure1.PeakType);
                thicknessSourceSetup.FirstEventType = SetupEnumsConverter.Convert(thicknessMeasure1.Event);
            }

            if (thicknessMeasure2 is not null)
            {
                thicknessSourceSetup.SecondGateId = SetupEnumsConverter.Convert(thicknessMeasure2.Gate);
                thicknessSourceSetup.SecondPeakType = SetupEnumsConverter.Convert(thicknessMeasure2.PeakType);
                thicknessSourceSetup.SecondEventType = SetupEnumsConverter.Convert(thicknessMeasure2.Event);
            }

            return thicknessSourceSetup;
        }

        private void ApplyThicknessSourceSetup(ThicknessSourceSetup thicknessSourceSetup, IReadOnlyList<IGate> gates = null)
        {
            // A complete first measure is required; otherwise the current source stays as it is.
            if (ThicknessSource is null ||
                thicknessSourceSetup?.FirstGateId == null ||
                thicknessSourceSetup.FirstPeakType == null ||
                thicknessSourceSetup.FirstEventType == null)
                return;

            var gateId1 = SetupEnumsConverter.Convert(thicknessSourceSetup.FirstGateId.Value);
            // With gates given, the peak type comes from the gate whose index equals the gate id
            // rather than from the setup, so the list must cover that id.
            var gatePeakType1 = gates is not null ? gates[(int)gateId1].PeakType.Value : SetupEnumsConverter.Convert(thicknessSourceSetup.FirstPeakType.Value);
            var gateEventType1 = SetupEnumsConverter.Convert(thicknessSourceSetup.FirstEventType.Value);

            IThicknessSource tempThicknessSource;

            // The second measure is used only when all three of its fields are present; otherwise
            // the setup is matched as a single-measure source.
            if (thicknessSourceSetup.SecondGateId != null &&
                thicknessSourceSetup.SecondPeakType != null &&
                thicknessSourceSetup.SecondEventType != null)
            {
                var gateId2 =  SetupEnumsConverter.Convert(thicknessSourceSetup.SecondGateId.Value);
                var gatePeakType2 = gates is not null
                    ? gates[(int)gateId2].PeakType.Value
                    : SetupEnumsConverter.Convert(thicknessSourceSetup.SecondPeakType.Value);
                var gateEventType2 = SetupEnumsConverter.Convert(thicknessSourceSetup.SecondEventType.Value);

                tempThicknessSource =
                    ThicknessSource.AvailableValues.FirstOrDefault(
                        x => x?.Measure2 is not null &&
                             x.Measure1.Gate == gateId1 &&
                             x.Measure1.PeakType == gatePeakType1 &&
                             x.Measure1.Event == gateEventType1 &&
                             x.Measure2.Gate == gateId2 &&
                             x.Measure2.PeakType == gatePeakType2 &&
                             x.Measure2.Event == gateEventType2);
            }
            else
            {
                // Requires Measure2 to be null so a single-measure setup never picks a two-measure
                // source that shares its first measure.
                tempThicknessSource =
                    ThicknessSource.AvailableValues.FirstOrDefault(
                        x => x?.Measure1 is not null &&
                             x.Measure1.Gate == gateId1 &&
                             x.Measure1.Event == gateEventType1 &&
                             x.Measure1.PeakType == gatePeakType1 &&
                             x.Measure2 == null);
            }

            // With no matching available source the current choice is left unchanged.
            if (tempThicknessSource != null)
                ThicknessSource.SetValue(tempThicknessSource);
        }
    }
}
