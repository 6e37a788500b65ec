/*
 * Holds one inspected part (plate, pipe, curved plate or bar) and answers geometry, material and
 * ray-tracing questions by dispatching on the current part type. The part type lives in a plain
 * field wrapped by a choice value whose setter rebuilds the matching part object and drops the
 * others, so usually only the active part's field is non-null. Construction from a setup, another
 * specimen or a bare part type ends in one internal constructor. Static
 * WillInvalidateBeamFormation overloads compare an old and a new specimen against a phased-array
 * or total-focusing context group to tell whether the beams must be formed again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.RayTracing;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.Model;
using Minoza.Model.Data;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using WaveType = Minoza.Model.UltrasoundTechnology.WaveType;
using VolumetryCLI;
using ScanOrientation = Minoza.Model.Specimen.ScanOrientation;
using PartType = Minoza.Model.Specimen.PartType;
using SpecimenPartType = Minoza.Model.Specimen.PartType;

namespace Minoza.BusinessCore.Specimen
{
    public class Specimen : ISpecimen, ISpecimenRaytracer
    {
        /// <summary>
        /// Fallback setup used when only a part type is given: a plate taken from
        /// Plate.DefaultPlate, with no pipe or bar.
        /// </summary>
        public static readonly SpecimenSetup DefaultSpecimen = new()
        {
            PartType = Setup.Enums.PartType.Plate,
            Plate = Minoza.BusinessCore.Specimen.Plate.DefaultPlate,
            Pipe = null,
            Bar = null
        };

        /// <summary>
        /// Backing store for the current part type; every dispatch in this class reads it or the
        /// choice value below, which reads it through a getter lambda.
        /// </summary>
        private PartType _partTypeValue;
        /// <summary>
        /// Choice value exposed as PartType, limited to Plate, Bar, Pipe and CurvedPlate; writing
        /// it runs SetPartType.
        /// </summary>
        private readonly ChoiceValue<PartType> _partType;

        /// <summary>
        /// Only the field matching the active part type is expected to be non-null;
        /// InternalSetPartType clears the rest.
        /// </summary>
        private Plate _plate;

        /// <summary>
        /// Serves both Pipe and CurvedPlate part types.
        /// </summary>
        private Pipe _pipe;

        private Bar _bar;

        /// <summary>
        /// Created once per specimen and returned for plates and bars, which need no pipe-specific
        /// conversion.
        /// </summary>
        private readonly VolumetricPositionConverter _defaultConverter;

        public IChoiceValue<PartType> PartType
        {
            get { return _partType; }
        }

        public IPlate Plate
        {
            get { return _plate; }
        }

        public IPipe Pipe
        {
            get { return _pipe; }
        }

        public IBar Bar => _bar;

        public IPart GetPart()
        {
            return InternalGetPart();
        }

        public bool HasWeld => SpecimenHasWeld();

        /// <summary>
        /// Plate and Bar share the default converter, while Pipe and CurvedPlate delegate to the
        /// pipe's own converter; any other value throws.
        /// </summary>
        public IVolumetricPositionConverter VolumetricPositionConverter
        {
            get
            {
                switch (_partTypeValue)
                {
                    case SpecimenPartType.Plate:
                    case SpecimenPartType.Bar:
                        return _defaultConverter;
                    case SpecimenPartType.Pipe:
                    case SpecimenPartType.CurvedPlate:
                        return _pipe.VolumetricPositionConverter;
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// When set, InternalGetPart returns the pipe's plate instead of the pipe for Pipe and
        /// CurvedPlate types, and GetCurvedPlateOffsets then reports a zero depth offset.
        /// </summary>
        public bool IsPlateForPipe { get; set; }

        public IMaterialClassBuilder MaterialClassBuilder { get; }

        /// <summary>
        /// First builds the default plate specimen, then InternalSetPartType replaces it with a
        /// fresh part of the requested type, so the default plate is discarded for any other type.
        /// </summary>
        public Specimen(PartType partType, bool readOnly = true) : this(DefaultSpecimen, readOnly)
        {
            InternalSetPartType(partType, readOnly);
        }

        /// <summary>
        /// Copies another specimen by turning it into a setup first; a null specimen gives a null
        /// setup, which the internal constructor cannot read.
        /// </summary>
        public Specimen(ISpecimen specimen, bool readOnly = true) : this(ExtractSetup(specimen), readOnly)
        {

        }

        internal Specimen(SpecimenSetup specimenSetup, bool readOnly)
        {
            _defaultConverter = new VolumetricPositionConverter();
            MaterialClassBuilder = new MaterialClassBuilder(new NotificationLock(null));
            // Fixed list of part types the choice value offers.
            var values = new List<PartType> { SpecimenPartType.Plate, SpecimenPartType.Bar, SpecimenPartType.Pipe, SpecimenPartType.CurvedPlate };
            _partTypeValue = GetSetupPartType(specimenSetup);
            // The getter reads _partTypeValue live, so later changes through InternalSetPartType
            // are seen without rebuilding the choice value.
            _partType = new ChoiceValueBuilder<PartType>(".ctor").
                SetAvailableItemsLocal(values).
                SetValue(() => _partTypeValue, SetPartType).
                SetReadOnly(readOnly).BuildResult(null);

            // Builds only the first non-null part in the order Plate, Pipe, Bar, whatever the
            // setup's PartType says; a setup with none of them throws ArgumentException.
            if (specimenSetup.Plate != null)
            {
                _plate = new Plate(specimenSetup.Plate, readOnly);
                return;
            }
            if (specimenSetup.Pipe != null)
            {
                _pipe = new Pipe(specimenSetup.Pipe, readOnly);
                return;
            }
            if (specimenSetup.Bar != null)
            {
                _bar = new Bar(specimenSetup.Bar, readOnly);
                return;
            }
            throw new ArgumentException("Invalid specimen setup.");
        }

        /// <summary>
        /// A setup pipe scanned axially maps to CurvedPlate; every other case goes through
        /// SetupEnumsConverter. The pipe check reads specimenSetup.Pipe, so a Pipe setup must carry
        /// a pipe.
        /// </summary>
        private static PartType GetSetupPartType(SpecimenSetup specimenSetup)
        {
            if (specimenSetup.PartType == Setup.Enums.PartType.Pipe && specimenSetup.Pipe.ScanOrientation == Setup.Enums.ScanOrientation.Axial)
            {
                return SpecimenPartType.CurvedPlate;
            }
            return SetupEnumsConverter.Convert(specimenSetup.PartType);
        }

        #region Public Methods

        public double GetDefectSurfaceAtDepthBetweenPoints(float depthInMeters, double firstPointInMeters,
                                                           double secondPointInMeters)
        {
            return InternalGetPart().GetDefectSurfaceAtDepthBetweenPoints(depthInMeters, firstPointInMeters,
                                                                          secondPointInMeters);
        }

        public bool IsAxial()
        {
            return IsAxialPipe() || IsAxialBar();
        }

        /// <summary>
        /// Pipe and CurvedPlate both read the pipe's outer radius and Bar reads its radius; a plate
        /// has no radius and yields 0.
        /// </summary>
        public double GetOuterRadius()
        {
            if (_partTypeValue == SpecimenPartType.Pipe)
            {
                return _pipe.OuterRadius.Value;
            }
            if (_partTypeValue == SpecimenPartType.CurvedPlate)
            {
                return _pipe.OuterRadius.Value;
            }
            if (_partTypeValue == SpecimenPartType.Bar)
            {
                return _bar.Radius.Value;
            }
            return 0;
        }

        /// <summary>
        /// True for a circumferential bar, pipe or curved plate; CurvedPlate reads the orientation
        /// from the shared pipe object.
        /// </summary>
        public bool IsCircumferentialCylinder()
        {
            if (PartType.Value == SpecimenPartType.Bar && Bar.ScanOrientation.Value == ScanOrientation.Circumferential)
            {
                return true;
            }
            if (PartType.Value == SpecimenPartType.Pipe && Pipe.ScanOrientation.Value == ScanOrientation.Circumferential)
            {
                return true;
            }
            if (PartType.Value == SpecimenPartType.CurvedPlate && Pipe.ScanOrientation.Value == ScanOrientation.Circumferential)
            {
                return true;
            }
            return false;
        }

        public bool IsPlate()
        {
            return PartType.Value == SpecimenPartType.Plate;
        }

        /// <summary>
        /// Covers both types backed by the pipe object, so an axially scanned curved plate counts
        /// as an axial pipe.
        /// </summary>
        public bool IsAxialPipe()
        {
            return PartType.Value == SpecimenPartType.Pipe && Pipe.ScanOrientation.Value == ScanOrientation.Axial ||
                   PartType.Value == SpecimenPartType.CurvedPlate && Pipe.ScanOrientation.Value == ScanOrientation.Axial;
        }

        public bool IsAxialBar()
        {
            return PartType.Value == SpecimenPartType.Bar && Bar.ScanOrientation.Value == ScanOrientation.Axial;
        }

        /// <summary>
        /// The clone goes through ExtractSetup(ISpecimen), so it shares no part objects with this
        /// one and is always writable.
        /// </summary>
        public ISpecimen Clone()
        {
            return new Specimen(this, false);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Setter of the choice value; parts it creates are never read-only, whatever the
        /// constructor received.
        /// </summary>
        private void SetPartType(PartType partType)
        {
            InternalSetPartType(partType, false);
        }

        /// <summary>
        /// Sets the type, nulls every part field that does not belong to it, then builds or resets
        /// the matching part; an unknown type throws NotImplementedException after the fields were
        /// already cleared.
        /// </summary>
        private void InternalSetPartType(PartType partType, bool readOnly)
        {
            _partTypeValue = partType;
            if (partType != SpecimenPartType.Plate)
                _plate = null;

            if (partType != SpecimenPartType.Pipe && partType != SpecimenPartType.CurvedPlate)
                _pipe = null;

            if (partType != SpecimenPartType.Bar)
                _bar = null;

            // Plate and Bar are always rebuilt from scratch with defaults.
            if (_partTypeValue == SpecimenPartType.Plate)
            {
                _plate = new Plate(readOnly);   
                return;
            }
            if (_partTypeValue == SpecimenPartType.Bar)
            {
                _bar = new Bar(readOnly);
                return;
            }
            // An existing pipe object is kept and reset with the default pipe setup instead of
            // being replaced, so switching between Pipe and CurvedPlate reuses it.
            if (_partTypeValue == SpecimenPartType.Pipe)
            {
                if(_pipe == null)
                    _pipe = new Pipe(readOnly);
                else
                    _pipe.ApplyDefaultSetup(Minoza.BusinessCore.Specimen.Pipe.DefaultPipe);
                return;
            }
            // Curved plates use the pipe type with the DefaultCurvedPlate setup, whether newly
            // built or applied to the kept pipe.
            if (_partTypeValue == SpecimenPartType.CurvedPlate)
            {
                if(_pipe == null)
                    _pipe = new Pipe(Minoza.BusinessCore.Specimen.Pipe.DefaultCurvedPlate, readOnly);
                else 
                    _pipe.ApplyDefaultSetup(Minoza.BusinessCore.Specimen.Pipe.DefaultCurvedPlate);
                return;
            }
            throw new NotImplementedException($"Part type not implemented ({_partTypeValue}).");
        }

        /// <summary>
        /// Returns the concrete part for the current type, used by geometry, ray tracing and
        /// material comparisons; for pipe-backed types IsPlateForPipe switches to the pipe's plate.
        /// </summary>
        public Part InternalGetPart()
        {
            if (_partTypeValue == SpecimenPartType.Plate)
            {
                return _plate;
            }
            if (_partTypeValue == SpecimenPartType.Bar)
            {
                return _bar;
            }
            if (_partTypeValue == SpecimenPartType.Pipe || _partTypeValue == SpecimenPartType.CurvedPlate)
            {
                if (IsPlateForPipe)
                {
                    return (Part)_pipe.Plate;
                }
                return _pipe;
            }
            throw new NotImplementedException($"Part type not implemented ({_partTypeValue}).");
        }

        /// <summary>
        /// True if the longitudinal or shear velocity differs by more than 1e-6, or if only one of
        /// the two materials has a shear velocity.
        /// </summary>
        public bool IsVelocityDifferent(ISpecimen specimen)
        {
            var longitudinalVelocityDifferent = IsLongitudinalVelocityDifferent(specimen);

            var shearWaveVelocityDifferent = IsShearWaveVelocityDifferent(specimen);

            var shearVelocityAvailabilityDifferent = IsShearAvailabitilityDifferent(specimen);


            return longitudinalVelocityDifferent || shearWaveVelocityDifferent || shearVelocityAvailabilityDifferent;
        }

        private bool IsShearAvailabitilityDifferent(ISpecimen specimen)
        {
            return !(GetPart().MaterialClass.HasShearVelocity.Value == specimen.GetPart().MaterialClass.HasShearVelocity.Value);
        }

        private bool IsLongitudinalVelocityDifferent(ISpecimen specimen)
        {
            // Absolute tolerance of 1e-6 on velocity values; for example 5920 against 5920.0000005
            // counts as equal.
            return Math.Abs(specimen.GetPart().MaterialClass.LongitudinalVelocity.Value - GetPart().MaterialClass.LongitudinalVelocity.Value) > 1e-6;
        }

        private bool IsShearWaveVelocityDifferent(ISpecimen specimen)
        {
            return Math.Abs(specimen.GetPart().MaterialClass.ShearWaveVelocity.Value - GetPart().MaterialClass.ShearWaveVelocity.Value) > 1e-6;
        }

        /// <summary>
        /// Thickness for each specimen comes from GeometryUtils and uses the same 1e-6 absolute
        /// tolerance.
        /// </summary>
        public bool IsThicknessDifferent(ISpecimen specimen)
        {
            return Math.Abs(GeometryUtils.GetThickness(specimen) - GeometryUtils.GetThickness(this)) > 1e-6;
        }

        public bool IsPartTypeDifferent(ISpecimen specimen)
        {
            return !(specimen.PartType.Value == PartType.Value);
        }

        /// <summary>
        /// Builds a ray tracer for the current part shape and traces exactly segmentQuantity legs
        /// from the entry point.
        /// </summary>
        public IReadOnlyList<LineSegment> CalculateBeamLegs(Point entryPoint, double beamSkewAngleInRadians,
                                                            double refractionAngleInRadians,
                                                            uint segmentQuantity)
        {
            var tuple = GetRayTracer(beamSkewAngleInRadians, refractionAngleInRadians);
            return  tuple.Item1.CalculateLegsFromEntryPoint(entryPoint, tuple.Item2, segmentQuantity);
        }

        /// <summary>
        /// Traces by total half path length first; if that gives fewer legs than the minimum,
        /// traces again by count. For example, a path yielding 2 legs with a minimum of 3 is
        /// replaced by a trace of 3 legs.
        /// </summary>
        public IReadOnlyList<LineSegment> CalculateBeamLegs(Point entryPoint, double beamSkewAngleInRadians, double refractionAngleInRadians,
                                                            double totalSegmentHalfPathLengthInMeter, uint minimumSegmentQuantity)
        {
            var tuple = GetRayTracer(beamSkewAngleInRadians, refractionAngleInRadians);
            var beams = tuple.Item1.CalculateLegsFromEntryPoint(entryPoint, tuple.Item2, totalSegmentHalfPathLengthInMeter);
            if (beams.Count >= minimumSegmentQuantity)
            {
                return beams;
            }
            return tuple.Item1.CalculateLegsFromEntryPoint(entryPoint, tuple.Item2, minimumSegmentQuantity);
        }

        /// <summary>
        /// Reads the part fields directly, so only the active part is normally filled; the part
        /// type goes back through SetupEnumsConverter.
        /// </summary>
        public SpecimenSetup ExtractSetup()
        {
            var setup = new SpecimenSetup
            {
                PartType = SetupEnumsConverter.Convert(PartType.Value),
                Plate = _plate?.ExtractSetup(),
                Pipe = _pipe?.ExtractSetup(),
                Bar = _bar?.ExtractSetup()
            };
            return setup;
        }

        /// <summary>
        /// A null group needs no new beams; a change of part type always does. Otherwise the old
        /// type picks which parts to compare, with Pipe and CurvedPlate both comparing pipes.
        /// </summary>
        public static bool WillInvalidateBeamFormation(IPhasedArrayConventionalContextGroup group, ISpecimen oldSpecimen, ISpecimen newSpecimen)
        {
            if (group == null)
                return false;
            if(oldSpecimen.PartType.Value != newSpecimen.PartType.Value)
                return true;
            switch (oldSpecimen.PartType.Value)
            {
                case SpecimenPartType.Plate:
                    return WillInvalidateBeamFormation(group, oldSpecimen.Plate, newSpecimen.Plate);
                case SpecimenPartType.Pipe:
                case SpecimenPartType.CurvedPlate:
                    return WillInvalidateBeamFormation(group, oldSpecimen.Pipe, newSpecimen.Pipe);
                case SpecimenPartType.Bar:
                    return WillInvalidateBeamFormation(group, oldSpecimen.Bar, newSpecimen.Bar);
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Same dispatch as the phased-array overload, but the part checks depend on the wave types
        /// in transmission and reception.
        /// </summary>
        public static bool WillInvalidateBeamFormation(ITotalFocusingMethodContextGroup group, ISpecimen oldSpecimen, ISpecimen newSpecimen)
        {
            if (group == null)
                return false;
            if (oldSpecimen.PartType.Value != newSpecimen.PartType.Value)
                return true;
            switch (oldSpecimen.PartType.Value)
            {
                case SpecimenPartType.Plate:
                    return WillInvalidateBeamFormation(group, oldSpecimen.Plate, newSpecimen.Plate);
                case SpecimenPartType.Pipe:
                case SpecimenPartType.CurvedPlate:
                    return WillInvalidateBeamFormation(group, oldSpecimen.Pipe, newSpecimen.Pipe);
                case SpecimenPartType.Bar:
                    return WillInvalidateBeamFormation(group, oldSpecimen.Bar, newSpecimen.Bar);
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Static counterpart of ExtractSetup that works on any ISpecimen through its interface
        /// properties, delegating each part to its class's own static ExtractSetup.
        /// </summary>
        internal static SpecimenSetup ExtractSetup(ISpecimen specimen)
        {
            if (specimen == null)
                return null;
            var setup = new SpecimenSetup
            {
                PartType = SetupEnumsConverter.Convert(specimen.PartType.Value),
                Plate = Minoza.BusinessCore.Specimen.Plate.ExtractSetup(specimen.Plate),
                Pipe = Minoza.BusinessCore.Specimen.Pipe.ExtractSetup(specimen.Pipe),
                Bar = Minoza.BusinessCore.Specimen.Bar.ExtractSetup(specimen.Bar)
            };
            return setup;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Pairs a ray tracer made for the active part's volumetry shape with the refraction angle
        /// from the normal and the skew angle.
        /// </summary>
        private Tuple<IRayTracer, Angles> GetRayTracer(double beamSkewAngleInRadians, double refractionAngleInRadians)
        {
            var rayTracer = RayTracerFactory.CreateRayTracer(InternalGetPart().ShapeForVolumetry);

            var angles = new Angles
            {
                AngleFromNormalInRadians = refractionAngleInRadians,
                SkewAngleInRadians = beamSkewAngleInRadians
            };

            return Tuple.Create(rayTracer, angles);
        }

        private static bool WillInvalidateBeamFormation(IPhasedArrayConventionalContextGroup group, IPlate oldPlate, IPlate newPlate)
        {
            if (WillInvalidateBeamFormation(group, oldPlate.MaterialClass, newPlate.MaterialClass))
                return true;
            return false;
        }

        /// <summary>
        /// A pipe needs new beams when the velocity of the group's wave type changes or the scan
        /// orientation changes.
        /// </summary>
        private static bool WillInvalidateBeamFormation(IPhasedArrayConventionalContextGroup group, IPipe oldPipe, IPipe newPipe)
        {
            if (WillInvalidateBeamFormation(group, oldPipe.MaterialClass, newPipe.MaterialClass))
                return true;
            if (oldPipe.ScanOrientation.Value != newPipe.ScanOrientation.Value)
                return true;
            return false;
        }

        /// <summary>
        /// A bar's radius only matters when the old bar was scanned axially; a radius change on a
        /// circumferential bar leaves the beams as they are.
        /// </summary>
        private static bool WillInvalidateBeamFormation(IPhasedArrayConventionalContextGroup group, IBar oldBar, IBar newBar)
        {
            if (WillInvalidateBeamFormation(group, oldBar.MaterialClass, newBar.MaterialClass))
                return true;
            if (oldBar.ScanOrientation.Value != newBar.ScanOrientation.Value)
                return true;
            if ((oldBar.ScanOrientation.Value == ScanOrientation.Axial) &&
                !Comparison.AreApproximatelyEqual(oldBar.Radius.Value, newBar.Radius.Value))
                return true;
            return false;
        }

        /// <summary>
        /// Phased-array groups use one wave type, so only that velocity is compared; any wave type
        /// other than shear or longitudinal throws NotSupportedException.
        /// </summary>
        private static bool WillInvalidateBeamFormation(IPhasedArrayConventionalContextGroup group, IMaterialClass oldMat,
                                                        IMaterialClass newMat)
        {
            switch (group.WaveType.Value)
            {
                case WaveType.Shear:
                    return
                        !Comparison.AreApproximatelyEqual(oldMat.ShearWaveVelocity.Value, newMat.ShearWaveVelocity.Value);
                case WaveType.Longitudinal:
                    return
                        !Comparison.AreApproximatelyEqual(oldMat.LongitudinalVelocity.Value, newMat.LongitudinalVelocity.Value);
                default:
                    throw new NotSupportedException();
            }
        }
                                                    
        /// <summary>
        /// More than one wave type on either side means mode conversion, where thickness also
        /// shapes the paths, so a thickness change then invalidates the beams too.
        /// </summary>
        private static bool WillInvalidateBeamFormation(ITotalFocusingMethodContextGroup group, IPlate oldPlate, IPlate newPlate)
        {
            if (group.WaveTypesInTransmission.Count > 1 || group.WaveTypesInReception.Count > 1)
            {
                return WillInvalidateBeamFormation(group, oldPlate.MaterialClass, newPlate.MaterialClass) ||
                       !Comparison.AreApproximatelyEqual(oldPlate.Thickness.Value, newPlate.Thickness.Value);
            }
            return WillInvalidateBeamFormation(group, oldPlate.MaterialClass, newPlate.MaterialClass);
        }                                                        

        private static bool WillInvalidateBeamFormation(ITotalFocusingMethodContextGroup group, IPipe oldPipe, IPipe newPipe)
        {
            if (group.WaveTypesInTransmission.Count > 1 || group.WaveTypesInReception.Count > 1)
            {
                return WillInvalidateBeamFormation(group, oldPipe.MaterialClass, newPipe.MaterialClass) ||
                       !Comparison.AreApproximatelyEqual(oldPipe.Thickness.Value, newPipe.Thickness.Value);
            }
            return WillInvalidateBeamFormation(group, oldPipe.MaterialClass, newPipe.MaterialClass);
        }

        /// <summary>
        /// For bars the radius takes the place of thickness when more than one wave type is used.
        /// </summary>
        private static bool WillInvalidateBeamFormation(ITotalFocusingMethodContextGroup group, IBar oldBar, IBar newBar)
        {
            if (group.WaveTypesInTransmission.Count > 1 || group.WaveTypesInReception.Count > 1)
            {
                return WillInvalidateBeamFormation(group, oldBar.MaterialClass, newBar.MaterialClass) ||
                       !Comparison.AreApproximatelyEqual(oldBar.Radius.Value, newBar.Radius.Value);
            }
            return WillInvalidateBeamFormation(group, oldBar.MaterialClass, newBar.MaterialClass);
        }

        /// <summary>
        /// Each velocity is compared only if its wave type appears in transmission or reception; a
        /// group using only longitudinal waves ignores shear velocity changes.
        /// </summary>
        private static bool WillInvalidateBeamFormation(ITotalFocusingMethodContextGroup group, IMaterialClass oldMat,
                                                        IMaterialClass newMat)
        {
            if (group.WaveTypesInTransmission.Contains(WaveType.Longitudinal) ||
                group.WaveTypesInReception.Contains(WaveType.Longitudinal))
            {
                if (!Comparison.AreApproximatelyEqual(oldMat.LongitudinalVelocity.Value, newMat.LongitudinalVelocity.Value))
                    return true;
            }
            if (group.WaveTypesInTransmission.Contains(WaveType.Shear) ||
                group.WaveTypesInReception.Contains(WaveType.Shear))
            {
                if (!Comparison.AreApproximatelyEqual(oldMat.ShearWaveVelocity.Value, newMat.ShearWaveVelocity.Value))
                    return true;

            }
            return false;
        }

        /// <summary>
        /// Picks the first cylindrical surface whose radius is within 0.00005 of the largest one;
        /// with no cylindrical surfaces, Max and First throw InvalidOperationException.
        /// </summary>
        public CylindricalSurface GetPipeOuterCylindricalSurface()
        {
            return InternalGetPart().ShapeForVolumetry.CylindricalSurfaces.First(c => Math.Abs(c.Radius - InternalGetPart().ShapeForVolumetry.CylindricalSurfaces.Max(d => d.Radius)) < 0.00005);
        }

        /// <summary>
        /// Compares material keys of the active parts only, not their velocity values.
        /// </summary>
        public bool IsMaterialDifferent(Specimen specimen)
        {
            return GetPart().MaterialClass.Key.Value != specimen.GetPart().MaterialClass.Key.Value;
        }

        /// <summary>
        /// Depth exists for plates and for circumferentially scanned pipe-backed parts; axial
        /// pipes, curved plates and bars give null.
        /// </summary>
        public double? GetDepth()
        {
            switch (_partTypeValue)
            {
                case SpecimenPartType.CurvedPlate:
                case SpecimenPartType.Pipe:
                    if (_pipe.ScanOrientation.Value != ScanOrientation.Circumferential)
                        return null;
                    return _pipe.GetDepth();
                case SpecimenPartType.Plate:
                    return _plate.GetDepth();
                case SpecimenPartType.Bar:
                default:
                    return null;
            }
        }

        /// <summary>
        /// Plates have no scan orientation of their own, so they report Circumferential.
        /// </summary>
        public ScanOrientation GetScanOrientation()
        {
            if (_partTypeValue == SpecimenPartType.Pipe || _partTypeValue == SpecimenPartType.CurvedPlate)
            {
                return _pipe.ScanOrientation.Value;
            }
            if (_partTypeValue == SpecimenPartType.Bar)
            {
                return _bar.ScanOrientation.Value;
            }
            return ScanOrientation.Circumferential;
        }

        /// <summary>
        /// Circumferential pipe or curved plate; IsAxial also covers bars, but the type check here
        /// leaves them out.
        /// </summary>
        public bool IsPipeCurvedOnPrimaryAxis()
        {
            return !IsAxial() && (_partType.Value == SpecimenPartType.Pipe || _partType.Value == SpecimenPartType.CurvedPlate);
        }

        public bool IsPipeCurvedOnSecondaryAxis()
        {
            return IsAxial() && (_partType.Value == SpecimenPartType.Pipe || _partType.Value == SpecimenPartType.CurvedPlate);
        }

        /// <summary>
        /// Only an axial curved plate without a weld is shifted on the index axis: by minus the
        /// outer-radius arc spanning half the angular opening, so the origin moves to one edge of
        /// the arc.
        /// </summary>
        public double GetOriginIndexOffsetInMillimeter()
        {
            if (_partTypeValue == SpecimenPartType.CurvedPlate && _pipe.ScanOrientation.Value == ScanOrientation.Axial && !_pipe.HasWeld.Value)
            {
                var angle = _pipe.AngularOpening.Value / 2;
                return -AxialUtils.GetArcLengthFromAngleInDegrees(_pipe.OuterRadius.Value, angle);
            }
            return 0;
        }

        /// <summary>
        /// Divides the millimetre value by 1000.
        /// </summary>
        public double GetOriginIndexOffsetInMeter()
        {
            return GetOriginIndexOffsetInMillimeter() / 1000;
        }

        /// <summary>
        /// Mirror of the index offset for the scan axis, applied only to circumferential curved
        /// plates that have a weld.
        /// </summary>
        public double GetOriginScanOffsetInMillimeter()
        {
            if (_partTypeValue == SpecimenPartType.CurvedPlate && _pipe.ScanOrientation.Value == ScanOrientation.Circumferential && _pipe.HasWeld.Value)
            {
                var angle = _pipe.AngularOpening.Value / 2;
                return -AxialUtils.GetArcLengthFromAngleInDegrees(_pipe.OuterRadius.Value, angle);
            }
            return 0;
        }

        public double GetOriginScanOffsetInMeter()
        {
            return GetOriginScanOffsetInMillimeter() / 1000;
        }

        /// <summary>
        /// Angular form of the index offset: minus half the opening, for example -30 for a 60
        /// degree opening.
        /// </summary>
        public double GetOriginIndexOffsetInDegrees()
        {
            if (_partTypeValue == SpecimenPartType.CurvedPlate && _pipe.ScanOrientation.Value == ScanOrientation.Axial && !_pipe.HasWeld.Value)
            {
                return -_pipe.AngularOpening.Value / 2;
            }
            return 0;
        }

        public double GetOriginIndexOffsetInRadians()
        {
            return BaseUtil.Net.Math.AngleConversion.ConvertDegreesToRadians(GetOriginIndexOffsetInDegrees());
        }

        /// <summary>
        /// Angular form of the scan offset, under the same curved-plate, circumferential and weld
        /// condition as GetOriginScanOffsetInMillimeter.
        /// </summary>
        public double GetOriginScanOffsetInDegrees()
        {
            if (_partTypeValue == SpecimenPartType.CurvedPlate && _pipe.ScanOrientation.Value == ScanOrientation.Circumferential && _pipe.HasWeld.Value)
            {
                return -_pipe.AngularOpening.Value / 2;
            }
            return 0;
        }

        public double GetOriginScanOffsetInRadians()
        {
            return BaseUtil.Net.Math.AngleConversion.ConvertDegreesToRadians(GetOriginScanOffsetInDegrees());
        }

        /// <summary>
        /// Only curved plates get a 3D origin shift, on x for axial without weld or on y for
        /// circumferential with weld, plus a depth offset on z; all other cases return zeros.
        /// </summary>
        public VolumePosition GetOriginOffsets3d()
        {
            var x = 0.0;
            var y = 0.0;
            var z = 0.0;
            
            if (_partTypeValue == SpecimenPartType.CurvedPlate)
            {
                var scanOrientation = _pipe.ScanOrientation.Value;
                var hasWeld = _pipe.HasWeld.Value;
                
                if (scanOrientation == ScanOrientation.Axial && !hasWeld)
                {
                    (x, z) = GetCurvedPlateOffsets();
                }

                else if (scanOrientation == ScanOrientation.Circumferential && hasWeld)
                {
                    (y, z) = GetCurvedPlateOffsets();
                }
            }

            // Values are passed in the order z, x, y.
            return new VolumePosition(z, x, y);
        }

        /// <summary>
        /// Chord offsets of the arc edge from its middle: with a 60 degree opening and radius 0.1,
        /// the half angle is 30 degrees, x is 0.1 times sin 30 = 0.05 and z is -(0.1 - 0.1 times
        /// cos 30), about -0.0134.
        /// </summary>
        private (double x,double z) GetCurvedPlateOffsets()
        {
            var angle = (_pipe.AngularOpening.Value/2).ConvertDegreesToRadians();
            var radius = _pipe.OuterRadius.Value;
            var x = radius * Math.Sin(angle);
            // With IsPlateForPipe set, the flattened plate stays at zero depth, so no sag is
            // applied.
            var z = IsPlateForPipe ? 0 : -(radius - radius * Math.Cos(angle));
            return (x, z);
        }

        /// <summary>
        /// Pipe-backed types and plates report their own weld flag; bars and any other type report
        /// none.
        /// </summary>
        private bool SpecimenHasWeld() 
        {
            switch (_partType.Value)
            {
                case SpecimenPartType.CurvedPlate:
                case SpecimenPartType.Pipe:
                    return _pipe.HasWeld.Value;
                case SpecimenPartType.Bar:
                return false;
            case SpecimenPartType.Plate:
                return _plate.HasWeld.Value;
            default:
                return false;
            }
        }
        #endregion
    }
}
