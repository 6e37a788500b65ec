/*
 * Builds the list of leg lines drawn along a reference axis at successive bounce positions of a
 * refracted beam, and rebuilds that list when its inputs change. BindToConfiguration stores the
 * inputs, builds the legs once and subscribes to the axis ends, part type, thickness, show flags,
 * context and refracted-angle changes. Each notification goes through UpdateIfChanged, which
 * compares the current inputs with the LastUpdateValues snapshot and calls Update only when
 * something differs. Update takes a new snapshot, computes fresh legs in UpdateLegs, disposes the
 * old legs and swaps the list. UnbindFromConfiguration disposes the subscriptions and legs and
 * nulls the bound state, and BindToConfiguration calls it first, so rebinding is allowed.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using UltrasoundFoundation;
using Comparison = BaseUtil.Net.Math.Comparison;
using PathCorrectionType = UltrasoundFoundation.PathCorrectionType;
using AngleCorrectionType = UltrasoundFoundation.AngleCorrectionType;

namespace Minoza.Model.Layout.Overlays
{
    /// <summary>
    /// Reference fields stay null until BindToConfiguration and are nulled again by
    /// UnbindFromConfiguration.
    /// </summary>
    internal class AScanLegsUpdater
    {
        /// <summary>
        /// Maximum count of legs limited due to some memory issues.
        /// </summary>
        internal const int MaximumLegsCount = 32;

        private IObservableList<Leg> _legs;
        private IAxis _referenceAxis;
        private Orientation _legOrientation;
        private IValueProperty<PartType> _partType;
        private IValueProperty<double> _partThickness;
        private IReadOnlyValueProperty<IContext> _context;
        private ISpecimen _specimen;
        private IValueProperty<bool> _showLegs;
        /// <summary>
        /// Holds one trigger per observed property, disposed and cleared in UnregisterFromEvents.
        /// </summary>
        private readonly List<PropertyChangeActionTrigger> _observers = new List<PropertyChangeActionTrigger>();
        /// <summary>
        /// Inputs used for the last build; null makes the next UpdateIfChanged rebuild.
        /// </summary>
        private LastUpdateValues _lastUpdateValues;
        private IValueProperty<bool> _showMultipleLegs;
        private UltrasoundCorrectionType _ultrasoundCorrectionType;
        private IObservableValue<double> _velocity;
        private IReadOnlyValueProperty<Display.UnitSystem> _unitSystem;
        private Model.Data.IBeamPositioning _beamPositioning;

        public void BindToConfiguration(IObservableList<Leg> legs, IAxis referenceAxis, Orientation legOrientation, ISpecimen specimen, IValueProperty<bool> showLegs, IValueProperty<bool> showMultipleLegs,
            IReadOnlyValueProperty<IContext> context,UltrasoundCorrectionType ultrasoundCorrectionType, IObservableValue<double> velocity,
           IReadOnlyValueProperty<Display.UnitSystem> unitSystem)
        {
            // Only showLegs is null-checked; context must already hold a value because its
            // BeamPositioning is read right away.
            showLegs.ThrowIfNull("showLegs");

            // Releases any earlier binding first, disposing and clearing the legs of the
            // previously bound list before this list replaces it.
            UnbindFromConfiguration();

            _context = context;
            _beamPositioning = _context.Value.BeamPositioning;

            _legs = legs;
            _referenceAxis = referenceAxis;
            _legOrientation = legOrientation;
            _specimen = specimen;
            _partType = specimen.PartType;
            _showLegs = showLegs;
            _showMultipleLegs = showMultipleLegs;

            _ultrasoundCorrectionType = ultrasoundCorrectionType;
            _velocity = velocity;
            _unitSystem = unitSystem;

            // Bar parts return before Update and RegisterToEvents, so they get no legs and no
            // subscriptions; unknown part types throw NotSupportedException.
            switch (_partType.Value)
            {
                case PartType.Plate:
                    _partThickness = specimen.Plate.Thickness;
                    break;
                case PartType.Pipe:
                case PartType.CurvedPlate:
                    // Pipe and curved plate both read thickness from the pipe settings.
                    _partThickness = specimen.Pipe.Thickness;
                    break;
                case PartType.Bar:
                    return;
                default:
                    throw new System.NotSupportedException("PartType not supported");
            }

            // The first build is unconditional, and the snapshot exists before any notification
            // can arrive.
            Update();
            RegisterToEvents();
        }

        public void UnbindFromConfiguration()
        {
            UnregisterFromEvents();
            // On the first bind there is no list yet, so nothing is cleared.
            if (_legs != null)
            {
                ClearLegs();
            }

            _legs = null;
            _referenceAxis = null;
            _partType = null;
            _partThickness = null;
            _context = null;

            _specimen = null;
            _showLegs = null;
            _showMultipleLegs = null;

            _lastUpdateValues = null;
            _velocity = null;
            _unitSystem = null;
            _beamPositioning = null;
        }

        private void RegisterToEvents()
        {
            // Every trigger funnels into UpdateIfChanged, so a change that leaves all compared
            // inputs equal does no work.
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_referenceAxis.Start, _ => UpdateIfChanged()));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_referenceAxis.End, _ => UpdateIfChanged()));

            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_specimen.PartType, _ => UpdateIfChanged()));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_partThickness, _ => UpdateIfChanged()));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_showLegs, _ => UpdateIfChanged()));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_showMultipleLegs, _ => UpdateIfChanged()));
            // Context changes go through OnContextChanged so that the refracted-angle subscription
            // follows the new beam positioning.
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_context, OnContextChanged));
            _beamPositioning.RefractedAngleChanged += OnRefractedAngleChanged;
        }

        private void UnregisterFromEvents()
        {
            _observers.ForEach(o => o.Dispose());
            _observers.Clear();
            // Null on the first bind, when UnbindFromConfiguration runs before anything has been
            // set.
            if (_beamPositioning != null)
            {
                _beamPositioning.RefractedAngleChanged -= OnRefractedAngleChanged;
            }
        }

        private void SetLastUpdatedValues()
        {
            if (_lastUpdateValues == null) _lastUpdateValues = new LastUpdateValues();
            // Scan orientation only matters for Pipe and CurvedPlate; other types store Axial, so
            // a pipe orientation setting never triggers rebuilds for them.
            _lastUpdateValues.SetValues(_partType.Value,
                (_specimen.PartType.Value == PartType.Pipe || _specimen.PartType.Value == PartType.CurvedPlate) ? _specimen.Pipe.ScanOrientation.Value : ScanOrientation.Axial,
                _partThickness.Value,
                _referenceAxis.Start.Value, _referenceAxis.End.Value,
                _showLegs.Value,
                _showMultipleLegs.Value,
                _context.Value.BeamPositioning.RefractedAngle,
                _ultrasoundCorrectionType,
                _velocity.Value,
                _unitSystem.Value);
        }

        private bool NeedToUpdate()
        {
            // Must use the same orientation rule as SetLastUpdatedValues, or the comparison would
            // always report a change.
            var orientation = (_specimen.PartType.Value == PartType.Pipe || _specimen.PartType.Value == PartType.CurvedPlate) ? _specimen.Pipe.ScanOrientation.Value : ScanOrientation.Axial;
            // Velocity, unit system and scan orientation are compared here but not observed, so
            // changes to them take effect only when an observed input next fires.
            return _lastUpdateValues == null || _lastUpdateValues.NeedToUpdate(_partType.Value, orientation,
                _partThickness.Value, _referenceAxis.Start.Value, _referenceAxis.End.Value,
                _showLegs.Value, _showMultipleLegs.Value, _context.Value.BeamPositioning.RefractedAngle,
                _ultrasoundCorrectionType, _velocity.Value, _unitSystem.Value);
        }

        private void OnRefractedAngleChanged()
        {
            UpdateIfChanged();
        }

        void OnContextChanged(IContext context)
        {
            // Unsubscribe from the old beam positioning first so its angle changes stop reaching
            // this updater.
            _beamPositioning.RefractedAngleChanged -= OnRefractedAngleChanged;
            _beamPositioning = context.BeamPositioning;
            _beamPositioning.RefractedAngleChanged += OnRefractedAngleChanged;
            UpdateIfChanged();
        }

        private void UpdateIfChanged()
        {
            if (!NeedToUpdate()) return;
            Update();
        }

        private void Update()
        {
            // The snapshot is taken before the legs are built, so if UpdateLegs throws
            // the same inputs do not retry on every later change.
            SetLastUpdatedValues();
            var newLegs = GetNewLegs();

            //Although we dispose legs separately, disposing 2 parameters ValuePropertyInternal of old
            //legs later than initializing new legs, they share the same ValuePropertyDependency.ValuesChanged
            //causes legs number changed too early. so it has to wait when update legs done
            DisposeLegs();
            // Skips the swap when the old and new lists are both empty.
            if (_legs.Count != 0 || newLegs.Count != 0)
            {
                _legs.Swap(newLegs);
            }
        }

        private List<Leg> GetNewLegs()
        {
            var newLegs = new List<Leg>();
            // Hidden legs and axial bars give an empty list, which still replaces any existing
            // legs in Update.
            if (!_showLegs.Value || (_partType.Value == PartType.Bar && _specimen.IsAxial()))
            {
                return newLegs;
            }
            newLegs = UpdateLegs();
            return newLegs;
        }

        // the result is Multiplication of n times thickness from the table or the calculation result here
        private double GetUltrasoundModeCorrection()
        {
            // HalfPath scales by 1/cos of the refracted angle: at 45 degrees the factor is about
            // 1.414, so a thickness of 10 gives legs every 14.14.
            if (_ultrasoundCorrectionType == UltrasoundCorrectionType.HalfPath)
            {
                var refractedRad = AngleConversion.ConvertDegreesToRadians(_context.Value.BeamPositioning.RefractedAngle);
                return 1.0 / System.Math.Cos(refractedRad);
            }
            if (_ultrasoundCorrectionType == UltrasoundCorrectionType.FullPath)
            {
                // FullPath delegates to the library conversion, choosing metres or inches per
                // second from the unit system; any other type leaves the spacing equal to the
                // thickness.
                var defaultShearVelocityUnit = _unitSystem.Value == Display.UnitSystem.Metric ? BaseUtil.Net.Unit.UnitType.MeterPerSecond : BaseUtil.Net.Unit.UnitType.InchPerSecond;
                return UltrasoundFoundation.ConversionUtils.GetConversionFactor(defaultShearVelocityUnit, PathCorrectionType.Full, AngleCorrectionType.TrueDepth, BaseUtil.Net.Unit.UnitType.MeterPerSecond,
                                PathCorrectionType.Half, AngleCorrectionType.None, _velocity.Value, _velocity.Unit, _context.Value.BeamPositioning.RefractedAngle,
                                BaseUtil.Net.Unit.UnitType.Degree);
            }
            return 1.0;
        }
        /// <summary>
        /// Updates the legs. Must Clear old legs before calling.
        /// </summary>
        private List<Leg> UpdateLegs()
        {
            var newLegs = new List<Leg>();

            #region Parameter calculations
            // Zero or negative thickness yields no legs.
            if (_partThickness.Value <= 0.0) return newLegs;

            // part thickness
            var partThickness = _partThickness.Value;
            var cosRefracted = GetUltrasoundModeCorrection();
            // Spacing between legs for non-axial specimens; the axial branch below replaces it
            // with the curved-path step.
            var legSpacing = partThickness * cosRefracted;

            var offset = _referenceAxis.Start.Value;
            var stop = _referenceAxis.End.Value;

            //Will be override only when the part type is pipe/pipeline and the scan orientation is clock wise or counter-clock wise
            double firstLeg = 0.0;
            // Labels alternate sides leg by leg, starting on the ruler side.
            var labelPosition = LabelPosition.SameSideAsReferenceAxisRuler;
            var legCount = 0;
            var legIndex = 0;
            #endregion
            // Position of the current leg along the axis, starting one spacing in, not at zero.
            var cur = legSpacing;

            var haveRealRoot = false;

            if (_specimen.IsAxial())
            {
                // Half the outer diameter, used as the outer radius.
                var od = _specimen.Pipe.OuterDiameter.Value / 2.0f;
                var angleR = _context.Value.BeamPositioning.RefractedAngle;
                var angleRR = System.Math.PI * angleR / 180.0;

                // Distance along the ray to the first inner-wall contact, or back to the outer
                // wall when there is no real root.
                firstLeg = EvaluateFirstRayLength(od, angleRR, partThickness, out haveRealRoot);

                // Projects the ray length with the cosine of the angle and applies the mode
                // correction; axial legs then repeat at this same step.
                firstLeg *= System.Math.Cos(angleRR);
                firstLeg *= cosRefracted;
                cur = firstLeg;
            }

            // The cur > 0 test keeps a non-positive step from looping forever, and at most
            // MaximumLegsCount legs are added. Example, non-axial with thickness 10, factor 1 and
            // axis 15 to 45: position 10 is skipped, then legs at 20, 30 and 40 are labelled T 1,
            // B 2 and T 3.
            while (cur <= stop && legCount < MaximumLegsCount && cur > 0.0)
            {
                // Positions before the axis start are skipped but still advance the label side and
                // the index, so numbering counts from the first leg, not from the first visible
                // one.
                if (cur >= offset)
                {
                    // Without a real root the side is flipped once more before adding, so when
                    // every position is in range each leg gets the opposite side, T.
                    if (!haveRealRoot && _specimen.IsAxial())
                    {
                        labelPosition = InvertLabelPosition(labelPosition);
                    }
                    var text = DetermineLabelText(labelPosition, legIndex);
                    newLegs.Add(new Leg(_referenceAxis, _legOrientation, cur, labelPosition, text));
                    legCount++;
                }

                labelPosition = InvertLabelPosition(labelPosition);
                legIndex++;
                cur += (_specimen.IsAxial() ? firstLeg : legSpacing);
                // With multiple legs off, only the first position is tried; if it lies before the
                // axis start, no leg is added.
                if (!_showMultipleLegs.Value) break;

            }

            return newLegs;
        }

        private void ClearLegs()
        {
            // Disposes the legs, then empties the bound list.
            DisposeLegs();
            _legs.Clear();
        }

        private void DisposeLegs()
        {
            // Disposes only; the list still holds the disposed legs until Swap or Clear replaces
            // them.
            foreach (var l in _legs)
            {
                l.Dispose();
            }
        }

        private static LabelPosition InvertLabelPosition(LabelPosition labelPosition)
        {
            return labelPosition == LabelPosition.SameSideAsReferenceAxisRuler ? LabelPosition.OppositeSideFromReferenceAxisRuler : LabelPosition.SameSideAsReferenceAxisRuler;
        }
        /// <summary>
        /// These codes are added because the distance between two touches of the refracted not normal to the surface
        /// could be affected by the curvature
        /// </summary>
        private static double EvaluateFirstRayLength(double radius, double angleR, double thickness, out bool haveRoot)
        {
            // Solves x^2 + b x + c = 0 with b = -2R cos(angle) and c = 2Rt - t^2 (named ac, since
            // the leading coefficient is 1). This is the law of cosines for a ray leaving the
            // circle of radius R and meeting the circle of radius R - t at distance x.
            var b = -2 * radius * System.Math.Cos(angleR);
            var bb = b * b;
            var ac = 2.0 * radius * thickness - thickness * thickness;
            var discriminant = bb - 4.0 * ac;
            double firstLeg = 0;
            haveRoot = true;
            // Example with R 50, t 10 and angle 0: b = -100 and 4ac = 3600, so the roots are 10
            // and 90, and the smaller one, 10, equals the thickness.
            if (Comparison.IsGreaterThan(bb, 4.0 * ac)) //two roots
            {
                var x4 = -1.0 * (b + System.Math.Sqrt(discriminant)) / 2.0;
                var x5 = -1.0 * (b - System.Math.Sqrt(discriminant)) / 2.0;
                firstLeg = System.Math.Min(x4, x5);
            }
            else if (Comparison.AreApproximatelyEqual(bb, 4.0 * ac)) //one root
            {
                firstLeg = (radius * System.Math.Cos(angleR));
            }
            else if (Comparison.IsGreaterThan(4.0 * ac, bb))
            {
                haveRoot = false;
                firstLeg = (2.0 * radius * System.Math.Cos(angleR));
            }
            return firstLeg;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.Diagnostics.Debug.WriteLine(System.String)")]
        private static string DetermineLabelText(LabelPosition labelPosition, int legCount)
        {
            // B marks the ruler side and T the opposite side, followed by the leg index.
            var text = labelPosition == LabelPosition.SameSideAsReferenceAxisRuler ? string.Format("B {0}", legCount) : string.Format("T {0}", legCount);
            // Debug.WriteLine is compiled only when DEBUG is defined.
            Debug.WriteLine(text);
            return text;
        }

        /// <summary>
        /// Snapshot of every input UpdateLegs depends on, so redundant change notifications skip
        /// rebuilding.
        /// </summary>
        class LastUpdateValues
        {
            private PartType _partType;
            private ScanOrientation _pipeScanOrientation;
            private double _partThickness;
            private double _axisStart;
            private double _axisEnd;
            private bool _showLegs;
            private double _refractedAngle;
            private bool _showMultipleLegs;
            private UltrasoundCorrectionType _ultrasoundCorrectionType;
            private double _velocity;
            private Display.UnitSystem _unitSystem;

            public bool NeedToUpdate(PartType partType, ScanOrientation pipeScanOrientation, double partThickness, double axisStart, double axisEnd, bool showLegs,
                bool showMultipleLegs, double refractedAngle, UltrasoundCorrectionType ultrasoundCorrectionType,
                double velocity, Display.UnitSystem unitSystem)
            {
                // Doubles are compared approximately so that rounding noise causes no rebuild;
                // enums and flags are compared exactly.
                return _partType != partType || _pipeScanOrientation != pipeScanOrientation
                        || !_partThickness.AreApproximatelyEqual(partThickness)
                        || !_axisStart.AreApproximatelyEqual(axisStart)
                        || !_axisEnd.AreApproximatelyEqual(axisEnd)
                        || _showLegs != showLegs
                        || _showMultipleLegs != showMultipleLegs
                        || !_refractedAngle.AreApproximatelyEqual(refractedAngle)
                        || _ultrasoundCorrectionType != ultrasoundCorrectionType
                        || !_velocity.AreApproximatelyEqual(velocity)
                        || _unitSystem != unitSystem;
            }

            public void SetValues(PartType partType, ScanOrientation pipeScanOrientation, double partThickness, double axisStart, double axisEnd, bool showLegs, bool showMultipleLegs,
                double refractedAngle, UltrasoundCorrectionType ultrasoundCorrectionType,
                double velocity, Display.UnitSystem unitSystem)
            {

                _partType = partType;
                _pipeScanOrientation = pipeScanOrientation;
                _partThickness = partThickness;
                _axisStart = axisStart;
                _axisEnd = axisEnd;
                _showLegs = showLegs;
                _showMultipleLegs = showMultipleLegs;
                _refractedAngle = refractedAngle;
                _ultrasoundCorrectionType = ultrasoundCorrectionType;
                _velocity = velocity;
                _unitSystem = unitSystem;
            }
        }
    }
}
