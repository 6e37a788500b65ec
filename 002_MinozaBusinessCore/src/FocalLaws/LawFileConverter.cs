/*
 * Builds LawsConfiguration objects either as a fixed eight-element default or from law-file laws.
 * For a file, ConvertFromLawFile first resolves the group's probe assembly and its configured
 * pulser probe, returning null when they can't be found. CreateLawsConfiguration then turns each
 * file law into a LawConfiguration and each of its elements into an ElementConfiguration. Along
 * the way, microseconds become seconds, millimetres become metres and 1-based numbers become
 * 0-based. Angles are divided by 10, and a negative refracted angle is made positive while the
 * skew is turned by 180.
 */
namespace Minoza.BusinessCore.FocalLaws
{
    using BaseUtil.Net.Math;
    using BaseUtil.Net.Unit;
    using Minoza.BusinessCore.PhasedArray;
    using Minoza.Model.UltrasoundTechnology;
    using System.Collections.Generic;

    public static class LawFileConverter
    {
        /// <summary>
        /// Number of elements in the default law; it is also passed as the element count of the
        /// default configuration.
        /// </summary>
        private const int DefaultElementPerLaws = 8;

        public static LawsConfiguration CreateDefaultLawsConfiguration(GroupIdentifier groupIdentifier,
                                                                       IPhasedArrayProbe phasedArrayBusinessProbe,
                                                                       uint pulserElementOffset,
                                                                       uint receiverElementOffset)
        {
            var elementConfigurations = new List<ElementConfiguration>();

            // Every default element gets this same transmission and reception delay, in seconds
            // like the converted file delays.
            const double TransmissionDelay = 0.000000136;
            const double ReceptionDelay = 0.000000136;

            // Elements are numbered 0 through 7. Each is used as both emitter and receiver and is
            // enabled in both directions.
            for (int i = 0; i < DefaultElementPerLaws; i++)
            {
                uint elementIndex = (uint)i;
                elementConfigurations.Add(new ElementConfiguration(elementIndex, elementIndex,
                                                                   TransmissionDelay, ReceptionDelay, true, true));
            }

            // One law starting at pulser and receiver 0, with zero refracted and skew angles,
            // primary offset -0.01, secondary offset 0 and focusing depth 0.05. These are in the
            // metre units that the file conversion produces, and the law delay is 0.000008 s.
            var laws = new LawConfiguration(0, 0, new LawPosition(0, 0, -0.01, 0, 0.05), 0.000008,
                                            elementConfigurations);

            // Linear formation with a single law. 5890 fills the material velocity argument, which
            // for file laws comes from MaterialVelocity. The caller's element offsets are passed
            // through here, while file conversions pass 0.
            var law = new LawsConfiguration(groupIdentifier, phasedArrayBusinessProbe, FormationType.Linear,
                                            DefaultElementPerLaws, 5890, new[] { laws }, pulserElementOffset,
                                            receiverElementOffset);

            return law;
        }

        public static LawsConfiguration ConvertFromLawFile(IReadOnlyList<LawFileSerializer.Law> laws,
                                                           IContextGroup businessCoreContextGroup,
                                                           IPhasedArrayTechnology businessCorePhasedArrayTechnology)
        {
            // A null group, or a probe assembly identifier that the technology doesn't know,
            // yields null rather than an exception.
            if (businessCoreContextGroup == null ||
                !businessCorePhasedArrayTechnology.TryGetProbeAssembly(
                    businessCoreContextGroup.ProbeAssemblyIdentifier,
                    out IPhasedArrayProbeAssembly probeAssembly))
            {
                return null;
            }

            // The probe comes from the assembly's configured pulser probe; without one, no
            // configuration is built.
            IPhasedArrayProbe probe = probeAssembly.ConfiguredProbePulser.Value;
            if (probe == null)
            {
                return null;
            }

            return CreateLawsConfiguration(laws, businessCoreContextGroup.GroupIdentifier, probe);
        }

        /// <summary>
        /// Divides the file value by 10 and drops its sign, so the result is never negative. For
        /// example, -450 gives 45 and 300 gives 30.
        /// </summary>
        private static double GetLawRefractedAngle(LawFileSerializer.Law law)
        {
            int sign = law.RefractedAngle < 0
                           ? -1
                           : 1;

            return law.RefractedAngle / 10d * sign;
        }

        /// <summary>
        /// Divides the file skew by 10 and adds 180 when the refracted angle is negative, so the
        /// skew carries the direction that GetLawRefractedAngle drops. For example, skew 50 with
        /// refracted angle -450 gives 185, while a refracted angle of 0 adds nothing.
        /// </summary>
        private static double GetLawSkewAngle(LawFileSerializer.Law law)
        {
            int offset = law.RefractedAngle < 0
                             ? 180
                             : 0;

            return law.BeamSkewAngle / 10d + offset;
        }

        /// <summary>
        /// Returns null for a null list. Otherwise the element count and material velocity of the
        /// whole set come from the first law, and both element offsets are 0.
        /// </summary>
        private static LawsConfiguration CreateLawsConfiguration(IReadOnlyList<LawFileSerializer.Law> laws,
                                                                 GroupIdentifier groupId,
                                                                 IPhasedArrayProbe probe)
        {
            if (laws == null)
            {
                return null;
            }

            var allLawsConfiguration = new List<LawConfiguration>();

            // Laws keep their file order, which matters because the formation type and the shared
            // settings are read from the first laws.
            foreach (var law in laws)
            {
                var elementConfigurations = CreateElementConfigurations(law.LawElements);
                var lawConfiguration = CreateLawConfiguration(law, elementConfigurations);
                allLawsConfiguration.Add(lawConfiguration);
            }

            // Linear when there is one law or the first two laws have about the same converted
            // refracted angle, otherwise Sectorial. For example, 45 and 45 give Linear, while 40
            // and 41 give Sectorial. Only the first two laws are compared.
            var formType = allLawsConfiguration.Count == 1 ||
                           Comparison.AreApproximatelyEqual(
                               allLawsConfiguration[1].RefractedAngle - allLawsConfiguration[0].RefractedAngle, 0)
                               ? FormationType.Linear
                               : FormationType.Sectorial;
            return new LawsConfiguration(groupId, probe, formType,
                                         (uint)allLawsConfiguration[0].ElementCount,
                                         laws[0].MaterialVelocity,
                                         allLawsConfiguration, 0, 0);
        }

        private static LawConfiguration CreateLawConfiguration(LawFileSerializer.Law law,
                                                               IReadOnlyList<ElementConfiguration>
                                                                   elementConfigurations)
        {
            // The file's global delay is taken as microseconds, so 2.5 becomes 0.0000025 seconds.
            double delay =
                UnitUtils.Convert(law.GlobalDelay, UnitType.Microsecond, UnitType.Second);

            double refractedAngle = GetLawRefractedAngle(law);

            double skewAngle = GetLawSkewAngle(law);

            // Scan and index exits become the position's primary and secondary offsets. All three
            // lengths go from millimetres to metres, for example 12 to 0.012.
            var lawPosition =
                new LawPosition(refractedAngle,
                                skewAngle,
                                UnitUtils.Convert(law.ScanExit, UnitType.Millimeter, UnitType.Meter),
                                UnitUtils.Convert(law.IndexExit, UnitType.Millimeter, UnitType.Meter),
                                UnitUtils.Convert(law.FocusingDepth, UnitType.Millimeter, UnitType.Meter));

            // The file numbers the first pulser and receiver from 1, while configurations use
            // 0-based numbers; the elements are numbered from there.
            return new LawConfiguration(law.FirstPulser - 1, law.FirstReceiver - 1, lawPosition, delay, elementConfigurations);
        }

        private static List<ElementConfiguration> CreateElementConfigurations(
            List<LawFileSerializer.LawElement> lawElements)
        {
            var elementConfigurations = new List<ElementConfiguration>();

            // Keeps file order, with one configuration per law element; an empty element list
            // gives a law with no elements.
            foreach (var element in lawElements)
            {
                var elementConfiguration = CreateElementConfiguration(element);
                elementConfigurations.Add(elementConfiguration);
            }

            return elementConfigurations;
        }

        private static ElementConfiguration CreateElementConfiguration(LawFileSerializer.LawElement element)
        {
            // The file numbers a law's elements from 1, while configurations number them from 0
            // after the law's first pulser and receiver. For example, element 3 gives 2.
            uint emitterNumber = element.Number - 1;
            uint receiverNumber = element.Number - 1;
            // Element delays, like the law delay, go from microseconds to seconds. Every element
            // is enabled for both emitting and receiving.
            double transmissionDelay = UnitUtils.Convert(element.TransmissionDelay, UnitType.Microsecond, UnitType.Second);
            double receptionDelay = UnitUtils.Convert(element.ReceptionDelay, UnitType.Microsecond, UnitType.Second);
            return new ElementConfiguration(emitterNumber, receiverNumber, transmissionDelay,
                                            receptionDelay, true, true);
        }
    }
}
