/*
 * Assembles the PaSetup passed to the delay calculator from the beam parameters, with specimen,
 * wedge and probe descriptions each built by its own Get method. Lengths held as unit-carrying
 * values are converted to meters, and dimensions a shape lacks are set to NaN. The wedge step
 * requires Probe.Wedge to be non-null and fills acoustic properties from an equivalent wedge
 * class, looked up by the wedge velocity. HasAnyWedge is also used by the ray converter to decide
 * whether a wedge leg is added.
 */
using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using DelayCalculatorCLI;
using ProbeType = DelayCalculatorCLI.ProbeType;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;
using IPlate = Minoza.BusinessCore.Specimen.IPlate;
using IPipe = Minoza.BusinessCore.Specimen.IPipe;
using IBar = Minoza.BusinessCore.Specimen.IBar;
using Minoza.Model;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.DelayCalculator.Converters
{
    internal static class SetupConverter
    {
        /// <summary>
        /// isOldPaCalculator affects only the wedge primary offset; see SetWedgeInformation.
        /// </summary>
        internal static PaSetup ConvertToPaSetup(IPhasedArrayBeamGenerationParameters beamFormation, bool isOldPaCalculator)
        {
            var setup = new PaSetup
            {
                SpecimenInformations = GetSpecimenInformations(beamFormation),
                WedgeInformations = GetWedgeInformations(beamFormation, isOldPaCalculator),
                ProbeInformations = GetProbeInformations(beamFormation)
            };
            return setup;
        }

        /// <summary>
        /// Bounded-value variant of the meter conversion, used for all specimen dimensions below.
        /// </summary>
        internal static double ConvertToMeter(IBoundedValue<double> value)
        {
            return UnitUtils.Convert(value.Value, value.Unit, UnitType.Meter);
        }

        /// <summary>
        /// A wedge counts only when it is present and not flagged by HasInvalidWedge; a null wedge
        /// gives false.
        /// </summary>
        internal static bool HasAnyWedge(IPhasedArrayBeamGenerationParameters beamFormation)
        {
            return HasWedge(beamFormation) || HasDualWedge(beamFormation);
        }

        /// <summary>
        /// The null-conditional yields false for a missing wedge before HasInvalidWedge is reached.
        /// </summary>
        internal static bool HasDualWedge(IPhasedArrayBeamGenerationParameters beamFormation)
        {
            return (beamFormation.Probe.Wedge?.IsDual ?? false) && !beamFormation.Probe.Wedge.HasInvalidWedge();
        }

        private static bool HasWedge(IPhasedArrayBeamGenerationParameters beamFormation)
        {
            return beamFormation.Probe.Wedge != null && !beamFormation.Probe.Wedge.HasInvalidWedge();
        }

        /// <summary>
        /// Unlike HasAnyWedge, this still converts an invalid wedge (its type becomes NoWedgeType),
        /// but a null wedge throws InvalidOperationException.
        /// </summary>
        private static WedgeInformation GetWedgeInformations(IPhasedArrayBeamGenerationParameters beamFormation, bool isOldPaCalculator)
        {
            var businessProbe = beamFormation.Probe;
            var wedge = new WedgeInformation
            {
                IsProbeReversed = IsProbeReversed(beamFormation)
            };
            if (businessProbe.Wedge != null)
            {
                var isProbeSingleMatrix = businessProbe.ProbeConfigurationType == ProbeConfigurationType.SingleMatrixArray;
                SetWedgeInformation(businessProbe.Wedge, wedge, isProbeSingleMatrix, isOldPaCalculator);
            }
            else
            {
                throw new InvalidOperationException("Invalid wedge information.");
            }
            // Runs after SetWedgeInformation because the lookup reads the LongitudinalVelocity set
            // there. The class found supplies the transverse velocity, density and both
            // attenuation coefficients.
            var wedgeClassInfo = WedgeClasses.GetEquivalentWedgeClassInfo(wedge.LongitudinalVelocity);
            wedge.TransverseWaveAttenuationCoefficient = wedgeClassInfo.TransverseAttenuationCoeff;
            wedge.LongitudinalWaveAttenuationCoefficient = wedgeClassInfo.LongitudinalAttenuationCoeff;
            wedge.TransverseVelocity = wedgeClassInfo.TransverseVelocity;
            wedge.Density = wedgeClassInfo.Density;

            return wedge;
        }

        /// <summary>
        /// Pipe and curved plate share the pipe conversion. Any part type other than plate, pipe,
        /// curved plate or bar throws NotImplementedException.
        /// </summary>
        private static SpecimenInformation GetSpecimenInformations(ICommonBeamGenerationParameters beamFormation)
        {
            var velocity = beamFormation.Velocity;
            var specimen = beamFormation.Specimen;
            SpecimenInformation businessSpecimen;
            var partType = specimen.PartType.Value;

            switch (partType)
            {
                case PartType.Plate:
                    businessSpecimen = GetSpecimenInformationForPlate(specimen.Plate, velocity);
                    break;
                case PartType.Pipe:
                case PartType.CurvedPlate:
                    businessSpecimen = GetSpecimenInformationForPipe(specimen.Pipe, velocity);
                    break;
                case PartType.Bar:
                    businessSpecimen = GetSpecimenInformationForBar(specimen.Bar, velocity);
                    break;
                default:
                    throw new NotImplementedException("PartType not supported");
            }

            return businessSpecimen;
        }

        /// <summary>
        /// A plate has no diameter, so OuterDiameter is NaN, and its orientation is always Axis.
        /// </summary>
        private static SpecimenInformation GetSpecimenInformationForPlate(IPlate businessSpecimen, IVelocity velocity)
        {
            var specimen = new SpecimenInformation();

            specimen.Type = SpecimenType.Plate;
            specimen.OuterDiameter = double.NaN;
            specimen.Length = ConvertToMeter(businessSpecimen.Length);
            specimen.Thickness = ConvertToMeter(businessSpecimen.Thickness);
            specimen.Width = ConvertToMeter(businessSpecimen.Width);
            specimen.Orientation = OrientationType.Axis;

            SetSpecimenInformation(businessSpecimen.MaterialClass, velocity, specimen);
            return specimen;
        }

        /// <summary>
        /// Width is NaN for pipes, and orientation follows the pipe's scan orientation.
        /// </summary>
        private static SpecimenInformation GetSpecimenInformationForPipe(IPipe businessSpecimen, IVelocity velocity)
        {
            var specimen = new SpecimenInformation();
            specimen.Type = SpecimenType.Pipe;
            specimen.OuterDiameter = GetDiameterFromRadius(businessSpecimen.OuterRadius);
            specimen.Length = ConvertToMeter(businessSpecimen.Length);
            specimen.Thickness = ConvertToMeter(businessSpecimen.Thickness);
            specimen.Width = double.NaN;
            specimen.Orientation = GetOrientation(businessSpecimen);

            SetSpecimenInformation(businessSpecimen.MaterialClass, velocity, specimen);
            return specimen;
        }

        /// <summary>
        /// A bar keeps only its length and diameter; thickness and width are NaN.
        /// </summary>
        private static SpecimenInformation GetSpecimenInformationForBar(IBar businessSpecimen, IVelocity velocity)
        {
            var specimen = new SpecimenInformation();
            specimen.Type = SpecimenType.Bar;
            specimen.Length = ConvertToMeter(businessSpecimen.Length);
            specimen.Thickness = double.NaN;
            specimen.Width = double.NaN;
            specimen.OuterDiameter = GetDiameterFromRadius(businessSpecimen.Radius);
            specimen.Orientation = GetOrientation(businessSpecimen);

            SetSpecimenInformation(businessSpecimen.MaterialClass, velocity, specimen);
            return specimen;
        }

        /// <summary>
        /// Element width and elevation are the element length minus a frequency-dependent gap.
        /// Pitches below 0.0001 are raised to 0.0001, so the calculator never receives a zero or
        /// negative spacing.
        /// </summary>
        private static ProbeInformation GetProbeInformations(IPhasedArrayBeamGenerationParameters beamFormation)
        {
            var businessProbe = beamFormation.Probe;
            var businessTransducer = businessProbe.Pulser;
            var elementGap = GetElementGap(businessTransducer.InspectionFrequency);
            var processedProbe = new ProbeInformation();

            var primaryPitch = Math.Max(businessTransducer.PrimaryAxis.ElementPitch, 0.0001);
            var secondaryPitch = Math.Max(businessTransducer.SecondaryAxis.ElementPitch, 0.0001);

            processedProbe.Type = GetProbeType(businessProbe);
            processedProbe.ElementQuantityOnPrimaryAxis = (byte)businessTransducer.PrimaryAxis.ElementQuantity;
            processedProbe.ElementQuantityOnSecondaryAxis = (byte)businessTransducer.SecondaryAxis.ElementQuantity;
            processedProbe.ElementWidth = businessTransducer.PrimaryAxis.ElementLength - elementGap;
            processedProbe.SpacingOnPrimaryAxis = primaryPitch;
            processedProbe.Frequency = businessTransducer.ProbeFrequency;

            // Linear probes take elevation from the transducer's Elevation and have no secondary
            // spacing. Other types derive elevation from the secondary element length minus the
            // gap and use the secondary pitch.
            if (processedProbe.Type == ProbeType.Linear)
            {
                processedProbe.ElementElevation = businessTransducer.Elevation;
                processedProbe.SpacingOnSecondaryAxis = 0.0;
            }
            else
            {
                processedProbe.ElementElevation = businessTransducer.SecondaryAxis.ElementLength - elementGap;
                processedProbe.SpacingOnSecondaryAxis = secondaryPitch;
            }
            SetElements(businessProbe, processedProbe);
            return processedProbe;
        }

        /// <summary>
        /// Maps the model's configuration to the calculator's probe type as written, including
        /// DualLinearArray to AnnularArray; unlisted configurations throw.
        /// </summary>
        private static ProbeType GetProbeType(IProbe probe)
        {
            switch (probe.ProbeConfigurationType)
            {
                case ProbeConfigurationType.SingleLinearArray:
                    return ProbeType.Linear;
                case ProbeConfigurationType.DualMatrixArray:
                    return ProbeType.Matrix;
                case ProbeConfigurationType.SingleMatrixArray:
                    return ProbeType.SingleMatrix;
                case ProbeConfigurationType.DualLinearArray:
                    return ProbeType.AnnularArray;
                default:
                    throw new NotImplementedException(string.Format("Unknown probe type {0}", probe.ProbeConfigurationType));
            }
        }

        /// <summary>
        /// Frequencies strictly below 10,000,000 get the wider gap: 5,000,000 gives 0.00008, while
        /// exactly 10,000,000 already gives 0.00004.
        /// </summary>
        private static double GetElementGap(double frequency)
        {            
            if (frequency < 10000000)
                return 0.00008; // 80µm
            return 0.00004; //40µm
        }

        /// <summary>
        /// Axial scanning is reported as Axis orientation and anything else as Circular.
        /// </summary>
        private static OrientationType GetOrientation(IPipe pipe)
        {
            if (IsWedgePrimaryOrthogonalToSpecimenAxis(pipe))
                return OrientationType.Axis;
            return OrientationType.Circular;
        }
        
        private static OrientationType GetOrientation(IBar bar)
        {
            if (IsWedgePrimaryOrthogonalToSpecimenAxis(bar))
                return OrientationType.Axis;
            return OrientationType.Circular;
        }

        /// <summary>
        /// Converts the radius to meters and doubles it, so a radius of 0.05 m gives 0.1.
        /// </summary>
        private static double GetDiameterFromRadius(IBoundedValue<double> radius)
        {
            return 2 * ConvertToMeter(radius);
        }

        private static bool IsWedgePrimaryOrthogonalToSpecimenAxis(IPipe pipe)
        {
            return pipe.ScanOrientation.Value == ScanOrientation.Axial;
        }

        private static bool IsWedgePrimaryOrthogonalToSpecimenAxis(IBar bar)
        {
            return bar.ScanOrientation.Value == ScanOrientation.Axial;
        }

        private static bool IsProbeReversed(IPhasedArrayBeamGenerationParameters beamFormation)
        {
            return beamFormation.Probe.Orientation == TransducerOrientation.Reverse;
        }

        /// <summary>
        /// The beam velocity replaces the material value for its own wave type only. For a shear
        /// beam, the transverse velocity is the beam's TotalVelocity and the longitudinal one comes
        /// from the material; a longitudinal beam is the reverse. Attenuations and density always
        /// come from the material.
        /// </summary>
        private static void SetSpecimenInformation(IMaterialClass material, IVelocity velocity, SpecimenInformation specimen)
        {
            switch (velocity.WaveType.Value)
            {
                case WaveType.Longitudinal:
                    specimen.TransverseVelocity = material.ShearWaveVelocity.Value;
                    specimen.LongitudinalVelocity = velocity.TotalVelocity.Value;
                    break;
                case WaveType.Shear:
                    specimen.TransverseVelocity = velocity.TotalVelocity.Value;
                    specimen.LongitudinalVelocity = material.LongitudinalVelocity.Value;
                    break;
                default:
                    throw new NotImplementedException("WaveType");
            }

            specimen.TransverseWaveAttenuationCoefficient = material.ShearWaveAttenuationCoefficient.Value;
            specimen.LongitudinalWaveAttenuationCoefficient = material.LongitudinalWaveAttenuationCoefficient.Value;
            specimen.Density = material.Density.Value;
        }

        private static void SetWedgeInformation(IPhasedArrayWedge businessWedge, WedgeInformation wedge, bool isProbeSingleMatrix, bool isOldPaCalculator)
        {
            var hasInvalidWedge = businessWedge.HasInvalidWedge();

            wedge.PrimaryOffset = businessWedge.Offset.Primary;

            // PrimaryOffset is zeroed only for a single wedge that is invalid or whose Model is
            // the literal "Unknown", and only when the old calculator is used. In every other case
            // the stored offset is kept.
            if (!businessWedge.IsDual && (hasInvalidWedge || businessWedge.Model.Equals("Unknown")) && isOldPaCalculator)
                wedge.PrimaryOffset = 0;

            wedge.Angle = businessWedge.Angle;
            wedge.HeightOffset = businessWedge.Offset.Tertiary;
            wedge.Length = businessWedge.Length;
            wedge.Width = businessWedge.Width;
            wedge.LongitudinalVelocity = businessWedge.Velocity;
            // Invalid wedges become NoWedgeType even when dual; otherwise the dual flag selects
            // DualWedge or Wedge.
            wedge.Type = hasInvalidWedge ? WedgeType.NoWedgeType : businessWedge.IsDual ? WedgeType.DualWedge : WedgeType.Wedge;
            wedge.SecondaryOffset = businessWedge.Offset.Secondary;

            // For a dual wedge, half the width is subtracted: secondary offset 0.01 and width 0.03
            // give -0.005. For a single wedge on a single matrix probe the sign is flipped, and
            // other cases keep the stored value.
            if (businessWedge.IsDual)
            {
                wedge.SecondaryOffset += -businessWedge.Width / 2;
            }
            else if (isProbeSingleMatrix)
            {
                wedge.SecondaryOffset *= -1;
            }

            // Roof and squint angles exist only on dual wedge objects; other wedges get 0.
            var businessDualWedge = businessWedge as IPhasedArrayDualWedge;

            wedge.RoofAngle = businessDualWedge?.RoofAngle ?? 0;
            wedge.SquintAngle = businessDualWedge?.SquintAngle ?? 0;
        }

        /// <summary>
        /// Clears any existing entries, then appends pulser elements followed by receiver elements
        /// into one list. A null pulser or receiver contributes nothing, and element numbers and
        /// indices are narrowed to byte.
        /// </summary>
        private static void SetElements(IPhasedArrayProbe businessProbe, ProbeInformation probe)
        {
            probe.Elements.Clear();
            if (businessProbe.Pulser != null)
            {
                foreach (var el in businessProbe.Pulser.Elements)
                {
                    probe.Elements.Add(new ElementPosition
                    {
                        Number = (byte)el.Number,
                        PrimaryIndex = (byte)el.PrimaryIndex,
                        SecondaryIndex = (byte)el.SecondaryIndex
                    });
                }
            }

            if (businessProbe.Receiver != null)
            {
                foreach (var el in businessProbe.Receiver.Elements)
                {
                    probe.Elements.Add(new ElementPosition
                    {
                        Number = (byte)el.Number,
                        PrimaryIndex = (byte)el.PrimaryIndex,
                        SecondaryIndex = (byte)el.SecondaryIndex
                    });
                }
            }
        }
    }
}
