/*
 * Presents a business weld as a set of unit-aware, observable properties and drives its geometry
 * from weld templates. The constructor binds each property to the matching business value, derives
 * a starting template type from the weld type and subscribes to shape changes; UpdateBusinessWeld
 * later rebinds the same properties to another business weld. Picking a template goes through the
 * Template property's setter into SetTemplate and ApplyTemplate, which write type, section heights
 * and angles, offset, HazWidth and cap sizes in a fixed order. ApplySetup and ExtractSetup carry
 * the offset, root and template flags to and from a WeldSetup, and UpdateReadOnly recomputes which
 * fields are editable after each change.
 */
namespace Minoza.Model.Specimen
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Math;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Presentation;

    using FoundationCLI.Geometry3D;

    using Minoza.BusinessCore.Specimen;
    using Minoza.Model.Diagnostic;
    using Minoza.Model.File;
    using Minoza.Model.Setup;
    using Minoza.Model.Setup.Enums;
    using Minoza.Model.Tool;
    using Comparison = global::BaseUtil.Net.Math.Comparison;
    using SetupEnumsConverter = Minoza.Model.File.SetupEnumsConverter;

    public sealed class Weld : IWeld, IDisposable
    {
        /// <summary>
        /// Thickness of the specimen; its value and unit scale the template height ratios and the
        /// default HazWidth.
        /// </summary>
        private readonly IBoundedValue<double> _specimenThickness;

        private readonly ChoiceProperty<WeldType> _weldType;

        private readonly ChoiceProperty<WeldSymmetry> _weldSymmetry;

        private readonly NumericProperty<double> _offset;

        private readonly NumericProperty<double> _hazWidth;

        private readonly WeldCap _upperCap;

        private readonly WeldCap _lowerCap;

        private readonly AngularWeldSection _fill;

        private readonly AngularWeldSection _hotPass;

        private readonly WeldSection _landForCrossPenetration;

        private readonly AngularWeldSection _root;

        /// <summary>
        /// Writable backing value for HasRoot, starting true; the exposed property is read-only, so
        /// only this class changes it, from a setup or a template.
        /// </summary>
        private readonly ObservableValue<bool> _hasRootValue;

        /// <summary>
        /// Writable backing value for HasOffset, starting false; it changes only through ApplySetup
        /// and SetOffsetFromTemplate.
        /// </summary>
        private readonly ObservableValue<bool> _hasOffsetValue;

        private readonly ValueProperty<bool> _hasOffset;

        private readonly ValueProperty<bool> _hasRoot;

        private readonly ChoiceProperty<WeldTemplateType> _template;

        /// <summary>
        /// Currently selected template type; the Template property's getter reads this field, so
        /// assigning it changes the reported selection without applying a template.
        /// </summary>
        private WeldTemplateType _weldTemplateType;

        /// <summary>
        /// Not readonly because UpdateBusinessWeld swaps it; the shape-change subscription is tied
        /// to whichever weld is held here.
        /// </summary>
        private Minoza.BusinessCore.Specimen.IWeld _businessWeld;

        /// <summary>
        /// Template types offered to the Template property; it starts with every enum value, and
        /// UpdateWeldTemplates adds or removes Erw as the pipe scan orientation changes.
        /// </summary>
        private readonly LocalObservableList<WeldTemplateType> _templates;

        /// <summary>
        /// Millimetre step choices for Offset and HazWidth; the default step for each property is
        /// picked in the constructor.
        /// </summary>
        private readonly IReadOnlyCollection<double> _incrementsMm = new[]
            {
                0.01,
                0.1,
                1.0,
                10.0
            };

        /// <summary>
        /// Inch step choices for Offset and HazWidth, used when the distance unit is inches.
        /// </summary>
        private readonly IReadOnlyCollection<double> _incrementsInch = new[]
            {
                0.001,
                0.005,
                0.05,
                0.5,
                1.0
            };

        public Weld(Minoza.BusinessCore.Specimen.IWeld businessWeld, IBoundedValue<double> specimenThickness)
        {
            if (businessWeld == null)
            {
                throw new ArgumentNullException(nameof(businessWeld));
            }

            if (specimenThickness == null)
            {
                throw new ArgumentNullException(nameof(specimenThickness));
            }

            _specimenThickness = specimenThickness;
            _businessWeld = businessWeld;

            // Only the weld type is read from the business weld here; the starting template type
            // is whatever template the collection matches for that type with these two fixed
            // flags.
            WeldTemplate weldTemplate = WeldTemplateCollection.FromParameters(
                businessWeld.Type.Value,
                false,
                true);
            _weldTemplateType = weldTemplate.Type;

            // Weld type is read-only in this view; it changes only when a template is applied,
            // because SetWeldTypeFromTemplate writes the business value directly.
            _weldType = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<WeldType>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(businessWeld.Type)
                .SetReadOnly(true)
                .BuildResult("Type_Property");
            _weldType.UpdateDebugInformation(this.GetType().FullName);

            _weldSymmetry = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<WeldSymmetry>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(businessWeld.Symmetry)
                .BuildResult("Symmetry_Property");
            _weldSymmetry.UpdateDebugInformation(this.GetType().FullName);

            // HasOffset starts false and HasRoot true until ApplySetup or a template replaces
            // them.
            _hasOffsetValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                .SetValue(false)
                .BuildResult("HasOffset_Value");
            _hasOffset = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(_hasOffsetValue)
                .SetReadOnly(true)
                .BuildResult("HasOffset_Property");
            _hasRootValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                .SetValue(true)
                .BuildResult("HasRoot_Value");
            _hasRoot = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(_hasRootValue)
                .SetReadOnly(true)
                .BuildResult("HasRoot_Property");

            // Offset starts read-only; ApplySetup and SetOffsetFromTemplate unlock it only when an
            // offset is present. Its default step is 0.1 mm or 0.005 in.
            _offset = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(businessWeld.Offset)
                .AddUnitParameters(UnitType.Millimeter, _incrementsMm, 0.1, 2)
                .AddUnitParameters(UnitType.Inch, _incrementsInch, 0.005, 3)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                .SetReadonly(true)
                .BuildResult("Offset_Property");
            _offset.UpdateDebugInformation(this.GetType().FullName);
            // HazWidth stays editable, with a default step of 1 mm or 0.05 in.
            _hazWidth = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(businessWeld.HazWidth)
                .AddUnitParameters(UnitType.Millimeter, _incrementsMm, 1, 2)
                .AddUnitParameters(UnitType.Inch, _incrementsInch, 0.05, 3)
                .SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
                .SetReadonly(false)
                .BuildResult("HazWidth_Property");
            _hazWidth.UpdateDebugInformation(this.GetType().FullName);
            _upperCap = new WeldCap(businessWeld.UpperCap);
            _lowerCap = new WeldCap(businessWeld.LowerCap);
            _fill = new AngularWeldSection(businessWeld.Fill, 1, 0.05);
            _hotPass = new AngularWeldSection(businessWeld.HotPass, 1, 0.05);
            _landForCrossPenetration = new WeldSection(businessWeld.LandForCrossPenetration, 0.1, 0.005);
            // Root is made editable to match the starting HasRoot of true; the UpdateReadOnly call
            // at the end of the constructor recomputes this.
            _root = new AngularWeldSection(businessWeld.Root, 1, 0.5);
            _root.SetReadOnly(false);

            // The list must exist and be trimmed before the template value is built, because the
            // choice value takes its available items from it.
            _templates = new LocalObservableList<WeldTemplateType>(Enum.GetValues(typeof(WeldTemplateType)).Cast<WeldTemplateType>().ToList());
            this.UpdateWeldTemplates();

            // The getter reports _weldTemplateType, and the setter routes a user selection into
            // SetTemplate, which applies the whole template to the weld.
            var valueTemplate = ValueBuilderPool.Instance.GetChoiceValueBuilderInstance<WeldTemplateType>()
                                                .Reset()
                                                .SetAvailableItemsExternal(_templates)
                                                .SetValue(() => _weldTemplateType, SetTemplate)
                                                .BuildResult("Template_Value");
            _template = PropertyBuilderPool.Instance.GetChoicePropertyBuilderInstance<WeldTemplateType>()
                                                    .Reset()
                                                    .SetSourceValue(valueTemplate)
                                                    .BuildResult("Template_Property");
            _template.UpdateDebugInformation(this.GetType().FullName);

            // Subscribes to shape changes of the current business weld so the template list can
            // follow the pipe scan orientation.
            this.RegisterToEvents();

            // Update read only status of fields
            this.UpdateReadOnly(_weldTemplateType == WeldTemplateType.Erw);
        }

        /// <summary>
        /// Raised after the business weld's shape changes and the template list has been refreshed.
        /// </summary>
        internal event Action ConfigurationChanged;

        public IChoiceProperty<WeldType> Type => _weldType;

        public IChoiceProperty<WeldSymmetry> Symmetry => _weldSymmetry;

        public INumericProperty<double> Offset => _offset;

        public INumericProperty<double> HazWidth => _hazWidth;

        public IWeldCap UpperCap => _upperCap;

        public IWeldCap LowerCap => _lowerCap;

        public IAngularWeldSection Fill => _fill;

        public IAngularWeldSection HotPass => _hotPass;

        public IWeldSection LandForCrossPenetration => _landForCrossPenetration;

        public IAngularWeldSection Root => _root;

        public IValueProperty<bool> HasOffset => _hasOffset;

        public IValueProperty<bool> HasRoot => _hasRoot;

        public IChoiceProperty<WeldTemplateType> Template => _template;

        /// <summary>
        /// Erw is offered only when the business weld has a pipe scan orientation equal to
        /// Circumferential; a missing orientation counts as not circumferential. The Contains
        /// checks prevent duplicate entries and avoid removing an item that is absent.
        /// </summary>
        private void UpdateWeldTemplates()
        {
            // Update template list content
            if (_businessWeld.PipeScanOriention.HasValue == false ||
                _businessWeld.PipeScanOriention.Value != ScanOrientation.Circumferential)
            {
                if (_templates.Contains(WeldTemplateType.Erw))
                {
                    _templates.Remove(WeldTemplateType.Erw);
                }
            }
            else
            {
                if (_templates.Contains(WeldTemplateType.Erw) == false)
                {
                    _templates.Add(WeldTemplateType.Erw);
                }
            }
        }

        /// <summary>
        /// Erw locks fill, hot pass and land; root is also locked whenever HasRoot is false.
        /// HazWidth and both caps are made editable in every case, so this call also lifts any
        /// earlier lock on them. Offset's state is left unchanged.
        /// </summary>
        private void UpdateReadOnly(bool isReadOnly)
        {
            _fill.SetReadOnly(isReadOnly);
            _hotPass.SetReadOnly(isReadOnly);
            _landForCrossPenetration.SetReadOnly(isReadOnly);
            _root.SetReadOnly(!_hasRoot.Value || isReadOnly);

            _hazWidth.IsReadOnly = false;
            _upperCap.SetReadOnly(false);
            _lowerCap.SetReadOnly(false);
        }

        /// <summary>
        /// Unsubscribes first, so no shape event reaches the object while its properties are being
        /// released.
        /// </summary>
        public void Dispose()
        {
            this.UnregisterFromEvents();

            _weldType?.Dispose();
            _weldSymmetry?.Dispose();
            _offset?.Dispose();
            _hazWidth?.Dispose();
            _fill?.Dispose();
            _hotPass?.Dispose();
            _landForCrossPenetration?.Dispose();
            _root?.Dispose();
            _hasOffset?.Dispose();
            _hasRoot?.Dispose();
            _template?.Dispose();
        }

        /// <summary>
        /// Restores flags and template type from a saved setup. A null setup gives the weld an
        /// offset and no root. The template type comes from the setup when it holds one; otherwise
        /// UpdateWeldTemplateType derives it. The template itself is not reapplied, so section
        /// values keep their current business values.
        /// </summary>
        internal void ApplySetup(WeldSetup setup)
        {
            // Set readonly fields
            if (setup != null)
            {
                _hasOffsetValue.Value = setup.HasOffset;
                _hasRootValue.Value = setup.HasRoot;
            }
            else
            {
                _hasOffsetValue.Value = true;
                _hasRootValue.Value = false;
            }

            // Offset is locked when absent; the root lock set here is recomputed by UpdateReadOnly
            // below, which also takes Erw into account.
            _offset.IsReadOnly = !_hasOffsetValue.Value;
            _root.SetReadOnly(!_hasRootValue.Value);

            if (setup != null && setup.WeldTemplateType != null)
            {
                _weldTemplateType = SetupEnumsConverter.Convert(setup.WeldTemplateType.Value);
            }
            else
            {
                // Runs after the flags above are set, because the derivation reads HasOffset and
                // HasRoot.
                this.UpdateWeldTemplateType();
            }

            this.UpdateReadOnly(_weldTemplateType == WeldTemplateType.Erw);
        }

        /// <summary>
        /// Counterpart of ApplySetup: it captures the same three values, so saving and then
        /// applying restores them.
        /// </summary>
        internal WeldSetup ExtractSetup()
        {
            return new WeldSetup
                       {
                           HasOffset = this.HasOffset.Value,
                           HasRoot = this.HasRoot.Value,
                           WeldTemplateType = SetupEnumsConverter.Convert(_weldTemplateType)
                       };
        }

        /// <summary>
        /// Rebinds every property and section to another business weld. The handler must be
        /// unregistered before _businessWeld is replaced, or it would stay attached to the old
        /// weld's shape. The template list and template type are not recomputed here.
        /// </summary>
        internal void UpdateBusinessWeld(Minoza.BusinessCore.Specimen.IWeld businessWeld)
        {
            this.UnregisterFromEvents();
            _businessWeld = businessWeld;

            _weldType.ChoiceValue = businessWeld.Type;
            _weldSymmetry.ChoiceValue = businessWeld.Symmetry;
            _offset.BoundedValue = businessWeld.Offset;
            _hazWidth.BoundedValue = businessWeld.HazWidth;

            _upperCap.UpdateFromBusiness(businessWeld.UpperCap);
            _lowerCap.UpdateFromBusiness(businessWeld.LowerCap);
            _fill.UpdateBusinessAngularWeldSection(businessWeld.Fill);
            _hotPass.UpdateBusinessAngularWeldSection(businessWeld.HotPass);
            _landForCrossPenetration.UpdateBusinessWeldSection(businessWeld.LandForCrossPenetration);
            _root.UpdateBusinessAngularWeldSection(businessWeld.Root);

            this.RegisterToEvents();
        }

        /// <summary>
        /// Must be paired with UnregisterFromEvents on the same weld; registering twice without
        /// unregistering would attach the handler twice.
        /// </summary>
        private void RegisterToEvents()
        {
            _businessWeld.Shape.ValueChanged += OnShapeChanged;
        }

        private void UnregisterFromEvents()
        {
            // The null checks let Dispose run when no business weld or shape is present.
            if (_businessWeld?.Shape != null)
            {
                _businessWeld.Shape.ValueChanged -= OnShapeChanged;
            }
        }

        /// <summary>
        /// Writes a whole template into the business weld. Everything is unlocked first so the
        /// setters do not hit read-only fields, and the Erw-dependent locks are restored at the
        /// end. Order matters: the weld type is set before the section setters, which throw if the
        /// business type differs; HazWidth is set before the cap widths, which use it.
        /// </summary>
        private void ApplyTemplate(WeldTemplate template)
        {
            if (template == null)
            {
                throw new ArgumentNullException(nameof(template));
            }

            this.UpdateReadOnly(false);

            // Runs before any value is written, so a rejected template leaves the weld values
            // untouched.
            ValidateTemplateHeightRatios(template);
            this.SetWeldTypeFromTemplate(template);
            this.SetLandSectionFromTemplate(template);
            // The template's land height, or 0 without one, in the specimen thickness unit; hot
            // pass and root ratios apply to the thickness minus this value.
            double templatedLandValue = template.LandForCrossPenetrationHeight ?? 0;
            this.SetFillSectionFromTemplate(template);
            this.SetHotPassSectionFromTemplate(template, templatedLandValue);
            this.SetRootSectionFromTemplate(template, templatedLandValue);
            this.SetOffsetFromTemplate(template);
            this.SetDefaultHazWidth();
            this.SetCapHeightFromTemplate(template);
            this.SetDefaultUpperCapWidth();
            this.SetDefaultLowerCapWidth();

            this.UpdateReadOnly(_weldTemplateType == WeldTemplateType.Erw);
        }

        /// <summary>
        /// Rejects templates whose sections add up to more than the full thickness: a total ratio
        /// of 1.2 throws with "120%", while exactly 1 is allowed.
        /// </summary>
        private static void ValidateTemplateHeightRatios(WeldTemplate template)
        {
            double totalHeight = template.TotalHeightRatio;
            if (totalHeight > 1)
            {
                string message = $"The total height of all sections must lower or equal to 100% (current: {totalHeight * 100}%).";
                throw new InvalidOperationException(message);
            }
        }

        private void SetWeldTypeFromTemplate(WeldTemplate template)
        {
            _businessWeld.Type.Value = template.WeldType;
        }

        /// <summary>
        /// Sets the fill angle from the template. Without one, a non-zero business angle is reset
        /// to 0, and a read-only business angle that would need resetting throws instead. Angles
        /// already approximately zero are left untouched.
        /// </summary>
        private void SetFillSectionFromTemplate(WeldTemplate template)
        {
            if (_businessWeld.Type.Value != template.WeldType)
            {
                throw new InvalidOperationException("Business weld type must be changed before setting section values.");
            }

            if (template.FillAngle.HasValue)
            {
                _fill.Angle.Value = template.FillAngle.Value;
            }
            else if (Comparison.AreApproximatelyEqual(_businessWeld.Fill.Angle.Value, 0) == false)
            {
                if (_businessWeld.Fill.Angle.IsReadOnly)
                {
                    throw new InvalidOperationException("Business value is readonly and has not been zeroed out.");
                }

                _fill.Angle.Value = 0;
            }
        }

        /// <summary>
        /// Follows the same angle rule as the fill. Height is the template ratio times the
        /// thickness above the land, converted from the thickness unit to the hot pass unit:
        /// thickness 20, land 2 and ratio 0.25 give 0.25 × 18 = 4.5.
        /// </summary>
        private void SetHotPassSectionFromTemplate(WeldTemplate template, double templatedLandValue)
        {
            if (_businessWeld.Type.Value != template.WeldType)
            {
                throw new InvalidOperationException("Business weld type must be changed before setting section values.");
            }

            if (template.HotPassAngle.HasValue)
            {
                _hotPass.Angle.Value = template.HotPassAngle.Value;
            }
            else if (Comparison.AreApproximatelyEqual(_businessWeld.HotPass.Angle.Value, 0) == false)
            {
                if (_businessWeld.HotPass.Angle.IsReadOnly)
                {
                    throw new InvalidOperationException("Business value is readonly and has not been zeroed out.");
                }

                _hotPass.Angle.Value = 0;
            }

            if (template.HotPassHeightRatio.HasValue)
            {
                double hotPassHeight = template.HotPassHeightRatio.Value * (_specimenThickness.Value - templatedLandValue);

                _hotPass.Height.Value = UnitUtils.Convert(
                    hotPassHeight,
                    _specimenThickness.Unit,
                    _hotPass.Height.Unit);
            }
            else if (Comparison.AreApproximatelyEqual(_businessWeld.HotPass.Height.Value, 0) == false)
            {
                if (_businessWeld.HotPass.Height.IsReadOnly)
                {
                    throw new InvalidOperationException("Business value is readonly and has not been zeroed out.");
                }

                _hotPass.Height.Value = 0;
            }
        }

        /// <summary>
        /// Land height is an absolute value in the specimen thickness unit, not a ratio. Without
        /// one, a non-zero height is reset to 0; the read-only check here uses the presentation
        /// property rather than the business value.
        /// </summary>
        private void SetLandSectionFromTemplate(WeldTemplate template)
        {
            if (_businessWeld.Type.Value != template.WeldType)
            {
                throw new InvalidOperationException("Business weld type must be changed before setting section values.");
            }

            if (template.LandForCrossPenetrationHeight.HasValue)
            {
                _landForCrossPenetration.Height.Value = UnitUtils.Convert(
                    template.LandForCrossPenetrationHeight.Value,
                    _specimenThickness.Unit,
                    _landForCrossPenetration.Height.Unit);
            }
            else if (Comparison.AreApproximatelyEqual(_businessWeld.LandForCrossPenetration.Height.Value, 0) == false)
            {
                if (_landForCrossPenetration.Height.IsReadOnly)
                {
                    throw new InvalidOperationException("Business value is readonly and has not been zeroed out.");
                }

                _landForCrossPenetration.Height.Value = 0;
            }
        }

        /// <summary>
        /// Unlike the other sections, the root is always overwritten, with a missing angle or ratio
        /// becoming 0. It is unlocked only for these writes and locked again when the template has
        /// no root. No weld type check is made here.
        /// </summary>
        private void SetRootSectionFromTemplate(WeldTemplate template, double templatedLandValue)
        {
            _hasRootValue.SetValue(template.HasRoot);
            _root.SetReadOnly(false);

            _root.Angle.Value = template.RootAngle ?? 0;
            // Thickness 20, land 2 and ratio 0.1 give 0.1 × 18 = 1.8, which is then converted to
            // the root height unit.
            double rootHeight = (template.RootHeightRatio ?? 0) * (_specimenThickness.Value - templatedLandValue);
            _root.Height.Value = UnitUtils.Convert(
                rootHeight,
                _specimenThickness.Unit,
                _root.Height.Unit);

            _root.SetReadOnly(!template.HasRoot);
        }

        /// <summary>
        /// The template offset is in millimetres and is converted to the unit Offset currently
        /// shows; a missing offset becomes 0. The property is unlocked for the write and locked
        /// again when the template has no offset.
        /// </summary>
        private void SetOffsetFromTemplate(WeldTemplate template)
        {
            _hasOffsetValue.SetValue(template.HasOffset);

            _offset.IsReadOnly = false;
            _offset.Value = UnitUtils.Convert(
                template.Offset ?? 0.0,
                UnitType.Millimeter,
                _offset.Unit);
            _offset.IsReadOnly = !template.HasOffset;
        }

        /// <summary>
        /// Treats the thickness value as millimetres and takes a quarter of it, with a 6 mm floor:
        /// thickness 40 gives 10, while thickness 16 gives 4 and so becomes 6.
        /// </summary>
        private void SetDefaultHazWidth()
        {
            _hazWidth.Value = UnitUtils.Convert(
                Math.Max(6, _specimenThickness.Value * 0.25),
                UnitType.Millimeter,
                _hazWidth.Unit);
        }

        private void SetCapHeightFromTemplate(WeldTemplate template)
        {
            _upperCap.SetCapHeightFromTemplate(template);
            _lowerCap.SetCapHeightFromTemplate(template);
        }

        /// <summary>
        /// Cap width is half of the Y distance between the two sides' lowest-Z points plus two
        /// HazWidths, taken in millimetres from the business weld: sides at Y -5 and 5 with
        /// HazWidth 6 give (10 + 12) / 2 = 11. If either side has no segments, the width becomes 0.
        /// </summary>
        private void SetDefaultUpperCapWidth()
        {
            var leftSegments = _businessWeld.GetLeftSideSegments();
            var rightSegments = _businessWeld.GetRightSideSegments();

            if (leftSegments.Any() == false || rightSegments.Any() == false)
            {
                _upperCap.Width.Value = 0;
                return;
            }

            Point leftStartPoint = FindStartSegmentPoint(leftSegments);
            Point rightStartPoint = FindStartSegmentPoint(rightSegments);
            double capWidthMm = ((rightStartPoint.Y - leftStartPoint.Y) + (_businessWeld.HazWidth.Value * 2)) / 2.0;
            _upperCap.Width.Value = UnitUtils.Convert(
                capWidthMm,
                UnitType.Millimeter,
                _upperCap.Width.Unit);
        }

        /// <summary>
        /// Uses the same formula as the upper cap, measured at the highest-Z point of each side.
        /// </summary>
        private void SetDefaultLowerCapWidth()
        {
            var leftSegments = _businessWeld.GetLeftSideSegments();
            var rightSegments = _businessWeld.GetRightSideSegments();
            if (leftSegments.Any() == false || rightSegments.Any() == false)
            {
                _lowerCap.Width.Value = 0;
                return;
            }

            Point leftEndPoint = FindEndSegmentPoint(leftSegments);
            Point rightEndPoint = FindEndSegmentPoint(rightSegments);
            double capWidthMm = ((rightEndPoint.Y - leftEndPoint.Y) + (_businessWeld.HazWidth.Value * 2)) / 2.0;
            _lowerCap.Width.Value = UnitUtils.Convert(
                capWidthMm,
                UnitType.Millimeter,
                _lowerCap.Width.Unit);
        }

        /// <summary>
        /// Collects both endpoints of every segment and returns the one with the smallest Z.
        /// OrderBy is stable, so among equal Z values the first point collected wins. An empty list
        /// yields default(Point).
        /// </summary>
        public static Point FindStartSegmentPoint(IReadOnlyList<ISegment> segments)
        {
            List<Point> segmentPoints = new List<Point>();
            foreach (ISegment segment in segments)
            {
                segmentPoints.Add(segment.FirstPoint);
                segmentPoints.Add(segment.SecondPoint);
            }

            var startPoint = segmentPoints.OrderBy(p => p.Z).FirstOrDefault();
            return startPoint;
        }

        /// <summary>
        /// Mirror of FindStartSegmentPoint that returns the point with the largest Z; ties are
        /// again resolved by collection order.
        /// </summary>
        public static Point FindEndSegmentPoint(IReadOnlyList<ISegment> segments)
        {
            List<Point> segmentPoints = new List<Point>();
            foreach (ISegment segment in segments)
            {
                segmentPoints.Add(segment.FirstPoint);
                segmentPoints.Add(segment.SecondPoint);
            }

            var endPoint = segmentPoints.OrderByDescending(p => p.Z).FirstOrDefault();
            return endPoint;
        }

        /// <summary>
        /// Entry point for the Template property's setter. The type is stored before the template
        /// is applied, so the property already reports the new choice while ApplyTemplate runs.
        /// </summary>
        internal void SetTemplate(WeldTemplateType templateType)
        {
            _weldTemplateType = templateType;

            WeldTemplate weldTemplate = WeldTemplateCollection.FromType(templateType);
            this.ApplyTemplate(weldTemplate);
        }

        /// <summary>
        /// Infers the template type from the current flags. For a V shape with an offset, root
        /// picks DoubleVOffset over VOffset; without an offset, a current Erw selection is kept,
        /// else root picks DoubleV over V. For a U shape, root picks J, otherwise U. Any other weld
        /// type leaves the value unchanged.
        /// </summary>
        private void UpdateWeldTemplateType()
        {
            switch (this.Type.Value)
            {
                case WeldType.VShape:
                    _weldTemplateType = this.HasOffset.Value
                                            ? this.HasRoot.Value ? WeldTemplateType.DoubleVOffset : WeldTemplateType.VOffset
                                            : _template.Value == WeldTemplateType.Erw ? WeldTemplateType.Erw : this.HasRoot.Value ? WeldTemplateType.DoubleV : WeldTemplateType.V;
                    break;

                case WeldType.UShape:
                    _weldTemplateType = this.HasRoot.Value ? WeldTemplateType.J : WeldTemplateType.U;
                    break;
            }
        }

        /// <summary>
        /// A shape change can change the pipe scan orientation, so Erw availability is rechecked
        /// before listeners are notified.
        /// </summary>
        private void OnShapeChanged(object sender, EventArgs e)
        {
            this.UpdateWeldTemplates();
            this.ConfigurationChanged?.Invoke();
        }
    }
}
