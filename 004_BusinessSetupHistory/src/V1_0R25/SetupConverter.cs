/*
 * Converts V1_0R24 setup objects into their V1_0R25 counterparts for three types: the conventional
 * probe, the phased-array transducer and the phased-array dual wedge. Each Convert maps null to
 * null, copies unchanged scalar fields directly, and hands nested objects and lists to the
 * caller's automaticConvert delegate with the source and target types, then casts what comes back.
 * Enum values whose type changed between versions go through private switch methods that throw
 * ArgumentOutOfRangeException for any value they do not map, so one unmapped value stops the whole
 * conversion. Inside this namespace, Setup.* names resolve to the V1_0R25 types, while unqualified
 * names and the ConventionalProbeSetup alias refer to V1_0R24.
 */
using System;
using BusinessSetupHistory.V1_0R24.Setup.Conventional;
using BusinessSetupHistory.V1_0R24.Setup.Enums;
using static Minoza.SetupHistoryConverter.ReflectionConverter;
using ConventionalProbeSetup = BusinessSetupHistory.V1_0R24.Setup.Conventional.ConventionalProbeSetup;

namespace BusinessSetupHistory.V1_0R25
{
    internal static class SetupConverter
    {
        /// <summary>
        /// The R24 ProbeType becomes the R25 ProbeConfigurationType. Pulser and wedge go through
        /// automaticConvert, so their conversion depends on that handler.
        /// </summary>
        public static Setup.Conventional.ConventionalProbeSetup Convert(ConventionalProbeSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }

            // If automaticConvert returns null, the cast leaves the property null; if it returns
            // an object of another type, the cast throws InvalidCastException.
            return new Setup.Conventional.ConventionalProbeSetup
            {
                Pulser = (Setup.Conventional.ConventionalTransducerSetup)automaticConvert(setup.Pulser, typeof(ConventionalTransducerSetup), typeof(Setup.Conventional.ConventionalTransducerSetup)),
                Wedge = (Setup.Conventional.ConventionalWedgeSetup)automaticConvert(setup.Wedge, typeof(ConventionalWedgeSetup), typeof(Setup.Conventional.ConventionalWedgeSetup)),
                ProbeConfigurationType = ConvertProbeType(setup.ProbeType),
                IsIntegratedWedge = setup.IsIntegratedWedge
            };
        }

        private static Setup.Enums.ProbeConfigurationType ConvertProbeType(ProbeType setupProbeType)
        {
            // Single maps to SingleElement and Dual maps to DualElement; any other value throws.
            switch (setupProbeType)
            {
                case ProbeType.Single:
                    return Setup.Enums.ProbeConfigurationType.SingleElement;
                case ProbeType.Dual:
                    return Setup.Enums.ProbeConfigurationType.DualElement;
                default:
                    throw new ArgumentOutOfRangeException(nameof(setupProbeType), setupProbeType, null);
            }
        }

        /// <summary>
        /// Model, Serie, SerialNumber and the other scalars are copied as they are. The two axes
        /// and the element list go through automaticConvert, and the configuration type goes
        /// through ConvertProbeConfigurationType.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayTransducerSetup Convert(V1_0R24.Setup.PhasedArray.PhasedArrayTransducerSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.PhasedArray.PhasedArrayTransducerSetup
            {
                Model = setup.Model,
                Serie = setup.Serie,
                SerialNumber = setup.SerialNumber,
                ProgrammationDate = setup.ProgrammationDate,
                Frequency = setup.Frequency,
                PrimaryAxis = (Setup.PhasedArray.PhasedArrayAxisLayoutSetup)automaticConvert(setup.PrimaryAxis, typeof(V1_0R24.Setup.PhasedArray.PhasedArrayAxisLayoutSetup), typeof(Setup.PhasedArray.PhasedArrayAxisLayoutSetup)),
                SecondaryAxis = (Setup.PhasedArray.PhasedArrayAxisLayoutSetup)automaticConvert(setup.SecondaryAxis, typeof(V1_0R24.Setup.PhasedArray.PhasedArrayAxisLayoutSetup), typeof(Setup.PhasedArray.PhasedArrayAxisLayoutSetup)),
                Elements = (System.Collections.Generic.List<Setup.PhasedArray.PhasedArrayElementSetup>)automaticConvert(setup.Elements, typeof(System.Collections.Generic.List<V1_0R24.Setup.PhasedArray.PhasedArrayElementSetup>), typeof(System.Collections.Generic.List<Setup.PhasedArray.PhasedArrayElementSetup>)),
                Elevation = setup.Elevation,
                Housing = setup.Housing,
                ProbeConfigurationType = ConvertProbeConfigurationType(setup.ProbeConfigurationType)
            };
        }

        /// <summary>
        /// Follows the same pattern as the transducer conversion. Dimensions, angles and velocity
        /// are copied, Offset goes through automaticConvert, and ConfigurationType goes through
        /// ConvertProbeConfigurationType.
        /// </summary>
        public static Setup.PhasedArray.PhasedArrayDualWedgeSetup Convert(BusinessSetupHistory.V1_0R24.Setup.PhasedArray.PhasedArrayDualWedgeSetup setup, AutomaticConvertHandler automaticConvert)
        {
            if (setup == null)
            {
                return null;
            }

            return new Setup.PhasedArray.PhasedArrayDualWedgeSetup
            {
                Model = setup.Model,
                Serie = setup.Serie,
                SerialNumber = setup.SerialNumber,
                Damping = setup.Damping,
                Angle = setup.Angle,
                RoofAngle = setup.RoofAngle,
                SquintAngle = setup.SquintAngle,
                Height = setup.Height,
                Length = setup.Length,
                Width = setup.Width,
                TransducerSeparation = setup.TransducerSeparation,
                ConfigurationType = ConvertProbeConfigurationType(setup.ConfigurationType),
                Velocity = setup.Velocity,
                Offset = (Setup.PhasedArray.PhasedArrayWedgeOffsetSetup)automaticConvert(setup.Offset, typeof(V1_0R24.Setup.PhasedArray.PhasedArrayWedgeOffsetSetup), typeof(Setup.PhasedArray.PhasedArrayWedgeOffsetSetup))
            };
        }

        private static Setup.Enums.ProbeConfigurationType ConvertProbeConfigurationType(ProbeConfigurationType setupConfigurationType)
        {
            // Each of the five handled R24 values maps to the R25 value of the same name; any
            // other value throws, including an R24 value that has no case here.
            switch (setupConfigurationType)
            {
                case ProbeConfigurationType.SingleLinearArray:
                    return Setup.Enums.ProbeConfigurationType.SingleLinearArray;
                case ProbeConfigurationType.DualLinearArray:
                    return Setup.Enums.ProbeConfigurationType.DualLinearArray;
                case ProbeConfigurationType.DualLinearCorrosion:
                    return Setup.Enums.ProbeConfigurationType.DualLinearCorrosion;
                case ProbeConfigurationType.DualMatrixArray:
                    return Setup.Enums.ProbeConfigurationType.DualMatrixArray;
                case ProbeConfigurationType.SingleElement:
                    return Setup.Enums.ProbeConfigurationType.SingleElement;
                default:
                    throw new ArgumentOutOfRangeException(nameof(setupConfigurationType), setupConfigurationType, null);
            }
        }
    }
}
