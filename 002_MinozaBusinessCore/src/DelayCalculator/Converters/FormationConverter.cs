/*
 * Turns the model's phased-array beam generation parameters into the PaFormation structure the
 * delay calculator consumes. ConvertToPaFormation picks a branch by checking both the runtime
 * interface and BeamFormationType, then passes the cast object to one of three GetPaFormation
 * overloads: sectorial, linear or compound. Each overload fills the common fields in the same way
 * (focusing type, start depth, first beam angle, a zero-based first element and element counts per
 * axis) and attaches exactly one formation-details block. Element numbers arrive one-based and are
 * shifted to zero-based bytes, and counts are narrowed to byte.
 */
using System;
using DelayCalculatorCLI;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.MultiElement;

namespace Minoza.BusinessCore.DelayCalculator.Converters
{
    internal static class FormationConverter
    {
        /// <summary>
        /// The checks run in this order: sectorial and lateral sectorial share the sectorial
        /// overload, then linear, then compound. An object that matches none of the interface and
        /// type pairs throws NotSupportedException.
        /// </summary>
        internal static PaFormation ConvertToPaFormation(IPhasedArrayBeamGenerationParameters beamFormation)
        {
            if (IsFormationSectorial(beamFormation) || IsFormationLateralSectorial(beamFormation))
            {
                return GetPaFormation((ISectorialBeamGenerationParameters)beamFormation);
            }

            if (IsFormationLinear(beamFormation))
            {
                return GetPaFormation((ILinearBeamGenerationParameters)beamFormation);
            }

            if (IsFormationCompound(beamFormation))
            {
                return GetPaFormation((ICompoundBeamGenerationParameters)beamFormation);
            }

            throw new NotSupportedException("Unsupported formation type");
        }

        /// <summary>
        /// True only when the object implements the sectorial interface and its type is exactly
        /// Sectorial; lateral sectorial is tested separately.
        /// </summary>
        internal static bool IsFormationSectorial(ICommonBeamGenerationParameters beamFormation)
        {
            return typeof(ISectorialBeamGenerationParameters).IsInstanceOfType(beamFormation) &&
                   beamFormation.BeamFormationType == FormationType.Sectorial;
        }

        /// <summary>
        /// Unlike the sectorial and compound tests, this accepts every formation type for which
        /// IsLinear() returns true, rather than one exact value.
        /// </summary>
        private static bool IsFormationLinear(ICommonBeamGenerationParameters beamFormation)
        {
            return typeof(ILinearBeamGenerationParameters).IsInstanceOfType(beamFormation)
                && beamFormation.BeamFormationType.IsLinear();
        }

        private static bool IsFormationCompound(ICommonBeamGenerationParameters beamFormation)
        {
            return typeof(ICompoundBeamGenerationParameters).IsInstanceOfType(beamFormation) &&
                   beamFormation.BeamFormationType == FormationType.Compound;
        }

        private static double ConvertToMeter(BaseUtil.Net.Value.IObservableValue<double> value)
        {
            return BaseUtil.Net.Unit.UnitUtils.Convert(value.Value, value.Unit, BaseUtil.Net.Unit.UnitType.Meter);
        }

        /// <summary>
        /// Used for both sectorial and lateral sectorial formations. Start depth depends on the
        /// focusing type, and ProjectionAngle is filled only by this overload.
        /// </summary>
        private static PaFormation GetPaFormation(ISectorialBeamGenerationParameters sectorialParams)
        {
            return new PaFormation
            {
                FocusingDepthType = GetFocusingDepthType(sectorialParams.FocusingDepthType),
                StartDepth = GetStartDepth(sectorialParams),
                StartAngle = sectorialParams.FirstBeamRefractedAngle.Value,
                FirstUsedElementId = GetFirstUsedElementId(sectorialParams.FirstElement.Value),
                ElementUsedQuantityPrimaryAxis = GetElementUsedQuantityPrimaryAxis(sectorialParams),
                ElementUsedQuantitySecondaryAxis = GetElementUsedQuantitySecondaryAxis(sectorialParams),
                FormationDetails =
                {
                    SectorialFormation = GetSectorialFormation(sectorialParams)
                },
                ProjectionAngle = sectorialParams.FocusAngle
            };
        }

        /// <summary>
        /// With projection focusing, the start depth is FocusDistance as stored, with no unit
        /// conversion. Every other focusing type uses FocusDepth converted to meters.
        /// </summary>
        private static double GetStartDepth(IPhasedArrayBeamGenerationParameters sectorialParams)
        {
            if (sectorialParams.FocusingDepthType == FocusingType.Projection)
                return sectorialParams.FocusDistance;

            return ConvertToMeter(sectorialParams.FocusDepth);
        }
        
        /// <summary>
        /// Start depth here is always FocusDepth in meters, whatever the focusing type.
        /// </summary>
        private static PaFormation GetPaFormation(ILinearBeamGenerationParameters linearParams)
        {
            return new PaFormation
            {
                FocusingDepthType = GetFocusingDepthType(linearParams.FocusingDepthType),
                StartDepth = ConvertToMeter(linearParams.FocusDepth),
                StartAngle = linearParams.BeamRefractedAngle.Value,
                FirstUsedElementId = GetFirstUsedElementId(linearParams.FirstElement.Value),
                ElementUsedQuantityPrimaryAxis = GetElementUsedQuantityPrimaryAxis(linearParams),
                ElementUsedQuantitySecondaryAxis = GetElementUsedQuantitySecondaryAxis(linearParams),
                FormationDetails =
                {
                    LinearFormation = GetLinearFormation(linearParams)
                }
            };
        }

        /// <summary>
        /// The primary count is the raw aperture and the secondary count is the whole secondary
        /// axis. There is no IsProbeDmaSm branch and no min or ceiling logic, unlike the sectorial
        /// and linear overloads.
        /// </summary>
        private static PaFormation GetPaFormation(ICompoundBeamGenerationParameters compoundParams)
        {
            return new PaFormation
            {
                FocusingDepthType = GetFocusingDepthType(compoundParams.FocusingDepthType),
                StartDepth = ConvertToMeter(compoundParams.FocusDepth),
                StartAngle = compoundParams.FirstBeamRefractedAngle.Value,
                FirstUsedElementId = GetFirstUsedElementId(compoundParams.FirstElement.Value),
                ElementUsedQuantityPrimaryAxis = (byte)compoundParams.ElementAperture.Value,
                ElementUsedQuantitySecondaryAxis = (byte)compoundParams.Probe.Pulser.SecondaryAxis.ElementQuantity,
                FormationDetails =
                {
                    CompoundFormation = GetCompoundFormation(compoundParams)
                }
            };
        }

        /// <summary>
        /// Plain sectorial formations use the single SkewAngle for both ends, so start and end skew
        /// are equal. Lateral sectorial ones take FirstBeamSkewAngle and LastBeamSkewAngle, with
        /// BeamSkewAngleStep passed alongside.
        /// </summary>
        private static SectorialFormation GetSectorialFormation(ISectorialBeamGenerationParameters sectorialParams)
        {
            return new SectorialFormation
            {
                EndAngle = sectorialParams.LastBeamRefractedAngle.Value,
                AngleResolution = sectorialParams.BeamRefractedAngleStep.Value,
                SkewStartAngle = sectorialParams.BeamFormationType == FormationType.Sectorial ? sectorialParams.SkewAngle : sectorialParams.FirstBeamSkewAngle,
                SkewEndAngle = sectorialParams.BeamFormationType == FormationType.Sectorial ? sectorialParams.SkewAngle : sectorialParams.LastBeamSkewAngle,
                SkewAngleResolution = sectorialParams.BeamSkewAngleStep
            };
        }

        private static LinearFormation GetLinearFormation(ILinearBeamGenerationParameters linearParams)
        {
            var linearFormation = new LinearFormation();
            // Counts aperture positions between the first and last elements. With elements 1 to
            // 64, an aperture of 16 and a step of 1, (64 - 1 - 16 + 2) / 1 gives 49 laws: the
            // first starts at element 1 and the last at element 49.
            var calculatedQuantityOfLaw = (linearParams.LastElement.Value - linearParams.FirstElement.Value - linearParams.ElementAperture.Value + 2) /
                                          linearParams.ElementStep.Value;
            linearFormation.QuantityOfLaw = (uint)Math.Ceiling(calculatedQuantityOfLaw);
            linearFormation.ElementResolution = linearParams.ElementStep.Value;
            return linearFormation;
        }

        /// <summary>
        /// LastElement is one-based, so element 64 becomes index 63, matching the zero-based first
        /// element id.
        /// </summary>
        private static CompoundFormation GetCompoundFormation(ICompoundBeamGenerationParameters compoundParams)
        {
            return new CompoundFormation
            {
                LastUsedElement = (byte)(compoundParams.LastElement.Value - 1)
            };
        }

        /// <summary>
        /// Shifts a one-based element number to the zero-based index the calculator expects, so
        /// element 1 becomes 0.
        /// </summary>
        private static byte GetFirstUsedElementId(int firstElement)
        {
            return (byte)(firstElement - 1);
        }

        /// <summary>
        /// When IsProbeDmaSm is set, the aperture is split evenly over the secondary axis: aperture
        /// 32 with 2 secondary elements gives 16, and fractions are truncated by the byte cast.
        /// Otherwise the aperture is capped at the primary element count, so aperture 20 on a
        /// 16-element primary axis gives 16.
        /// </summary>
        private static byte GetElementUsedQuantityPrimaryAxis(ISectorialBeamGenerationParameters sectorialParameters)
        {
            if (sectorialParameters.Probe.IsProbeDmaSm)
            {
                return (byte)((double)sectorialParameters.ElementAperture.Value / sectorialParameters.Probe.Pulser.SecondaryAxis.ElementQuantity);
            }
            return (byte)Math.Min(sectorialParameters.ElementAperture.Value, sectorialParameters.Probe.Pulser.PrimaryAxis.ElementQuantity);
        }

        /// <summary>
        /// Same rule as the sectorial overload, applied to linear parameters.
        /// </summary>
        private static byte GetElementUsedQuantityPrimaryAxis(ILinearBeamGenerationParameters linearParameters)
        {
            if (linearParameters.Probe.IsProbeDmaSm)
            {
                return (byte)((double)linearParameters.ElementAperture.Value / linearParameters.Probe.Pulser.SecondaryAxis.ElementQuantity);
            }
            return (byte)Math.Min(linearParameters.ElementAperture.Value, linearParameters.Probe.Pulser.PrimaryAxis.ElementQuantity);
        }

        /// <summary>
        /// With IsProbeDmaSm the whole secondary axis is used. Otherwise the number of primary-axis
        /// rows the aperture spans is rounded up: aperture 20 on 16 primary elements gives
        /// ceil(1.25) = 2, and aperture 16 gives 1.
        /// </summary>
        private static byte GetElementUsedQuantitySecondaryAxis(ISectorialBeamGenerationParameters sectorialParameters)
        {
            if (sectorialParameters.Probe.IsProbeDmaSm)
            {
                return (byte)sectorialParameters.Probe.Pulser.SecondaryAxis.ElementQuantity;
            }
            return (byte)Math.Ceiling(sectorialParameters.ElementAperture.Value / (double)sectorialParameters.Probe.Pulser.PrimaryAxis.ElementQuantity);
        }
        
        /// <summary>
        /// Same rule as the sectorial overload, applied to linear parameters.
        /// </summary>
        private static byte GetElementUsedQuantitySecondaryAxis(ILinearBeamGenerationParameters linearParameters)
        {
            if (linearParameters.Probe.IsProbeDmaSm)
            {
                return (byte)linearParameters.Probe.Pulser.SecondaryAxis.ElementQuantity;
            }
            return (byte)Math.Ceiling(linearParameters.ElementAperture.Value / (double)linearParameters.Probe.Pulser.PrimaryAxis.ElementQuantity);
        }
        
        /// <summary>
        /// Half-path focusing maps to a focus distance, true-depth and unfocused share the
        /// focus-depth mode, and projection maps to a projection distance. Any other value throws.
        /// </summary>
        private static DelayCalculatorCLI.FocusingDepthType GetFocusingDepthType(FocusingType focusingDepthType)
        {
            switch (focusingDepthType)
            {
                case FocusingType.HalfPathFocusing:
                    return DelayCalculatorCLI.FocusingDepthType.FocusDistance;
                case FocusingType.TrueDepthFocusing:
                case FocusingType.UnfocusedFocusing:
                    return DelayCalculatorCLI.FocusingDepthType.FocusDepth;
                case FocusingType.Projection:
                    return DelayCalculatorCLI.FocusingDepthType.ProjectionDistance;
                default:
                    throw new NotSupportedException(nameof(focusingDepthType));
            }
        }

        /// <summary>
        /// True only for sectorial parameters whose type is LateralSectorial. These go through the
        /// sectorial overload and take their skew from the first and last beam skew angles.
        /// </summary>
        public static bool IsFormationLateralSectorial(IPhasedArrayBeamGenerationParameters beamFormation)
        {
            return typeof(ISectorialBeamGenerationParameters).IsInstanceOfType(beamFormation) &&
                   beamFormation.BeamFormationType == FormationType.LateralSectorial;
        }
    }
}
