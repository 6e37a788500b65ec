/*
 * Turns laws read from a law file into a LawsConfiguration, or builds a default configuration with
 * one law. Each file law becomes a LawConfiguration: numbers go from one-based to zero-based,
 * delays from nanoseconds to seconds, and exit points and focusing depth from micrometers to
 * meters. Set-wide values are taken from the first one or two laws. ConvertFromLawFile first looks
 * up the probe through the group's connector.
 */
using System.Collections.Generic;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FocalLaws
{
    public static class LawFileConverter
    {
        private const int DefaultElementPerLaws = 8;

        public static LawsConfiguration CreateLawsConfiguration(
            IReadOnlyList<LawFileSerializer.Law> laws,
            GroupIdentifier groupId,
            IPhasedArrayProbe probe,
            uint elementOffset)
        {
            // A null list yields null. The list must also hold at least one law, because the first
            // law is indexed below.
            if (laws is null)
            {
                return null;
            }

            var lawConfigurations = new List<LawConfiguration>();
            foreach (LawFileSerializer.Law law in laws)
            {
                List<ElementConfiguration> elementConfigurations = CreateElementConfigurations(law.LawElements);
                LawConfiguration lawConfiguration = CreateLawConfiguration(law, elementConfigurations);
                lawConfigurations.Add(lawConfiguration);
            }

            // A single law, or a first pair whose refracted angles are approximately equal, counts
            // as Linear; anything else counts as Sectorial. Only the first two laws are compared:
            // angles 45 and 45 give Linear, while 40 and 41 give Sectorial.
            FormationType formationType = lawConfigurations.Count == 1
                                          ||
                                          Comparison.AreApproximatelyEqual(
                                              lawConfigurations[1].RefractedAngle -
                                              lawConfigurations[0].RefractedAngle, 0)
                ? FormationType.Linear
                : FormationType.Sectorial;

            // Elements per law comes from the first converted law's element count, and the
            // material velocity comes from the first file law alone.
            return new LawsConfiguration(
                groupId,
                probe,
                formationType,
                (uint) lawConfigurations[0].ElementCount,
                laws[0].MaterialVelocity,
                lawConfigurations,
                elementOffset
            );
        }

        public static LawsConfiguration CreateDefaultLawsConfiguration(GroupIdentifier groupIdentifier,
            IPhasedArrayProbe phasedArrayBusinessProbe, uint elementOffset)
        {
            // Eight elements numbered 0 to 7. Each has a 0.136 microsecond transmission and
            // reception delay, and both sides are switched on.
            var elementConfigurations = new List<ElementConfiguration>();
            for (var i = 0; i < DefaultElementPerLaws; i++)
            {
                elementConfigurations.Add(new ElementConfiguration(
                    (uint) i,
                    (uint) i,
                    0.136 * 0.000001,
                    0.136 * 0.000001,
                    true,
                    true
                ));
            }

            // LawPosition takes refracted angle, skew angle, primary offset, secondary offset and
            // focusing depth in that order. This law therefore has zero angles, a primary offset
            // of -0.010 and a focusing depth of 0.050, with a global delay of 8 microseconds.
            var lawConfiguration = new LawConfiguration(
                0,
                0,
                new LawPosition(0, 0, -0.010, 0, 0.050),
                8 * 0.000001,
                elementConfigurations
            );

            return new LawsConfiguration(
                groupIdentifier,
                phasedArrayBusinessProbe,
                FormationType.Linear,
                DefaultElementPerLaws,
                5890,
                new[] {lawConfiguration},
                elementOffset
            );
        }

        public static LawsConfiguration ConvertFromLawFile(IReadOnlyList<LawFileSerializer.Law> laws,
            IContextGroup businessCoreContextGroup, IPhasedArrayTechnology businessCorePhasedArrayTechnology,
            uint elementOffset)
        {
            // Returns null if the group is null or if the technology has no connector for the
            // group's identifier. The short-circuit stops TryGetConnector from being reached with
            // a null group.
            if (businessCoreContextGroup is null
                || !businessCorePhasedArrayTechnology
                    .TryGetConnector(businessCoreContextGroup.ConnectorIdentifier, out IPhasedArrayConnector
                        businessCorePhasedArrayConnector))
            {
                return null;
            }

            var phasedArrayProbe = businessCorePhasedArrayConnector.ConfiguredProbe.Value;

            // A connector with no configured probe also yields null, rather than a configuration
            // without a probe.
            if (phasedArrayProbe is null)
            {
                return null;
            }

            return CreateLawsConfiguration(laws, businessCoreContextGroup.GroupIdentifier, phasedArrayProbe,
                elementOffset);
        }


        private static double GetLawRefractedAngle(LawFileSerializer.Law law)
        {
            // Returns the file angle divided by 10, always positive: -455 becomes 45.5. The sign
            // is carried by the skew angle instead.
            var lawSignAdjust = law.RefractedAngle < 0 ? -1 : 1;
            return law.RefractedAngle / 10.0 * lawSignAdjust;
        }

        private static double GetLawSkewAngle(LawFileSerializer.Law law)
        {
            // A negative file refracted angle adds 180 to the skew. For example, refracted -455
            // with skew 900 gives a skew of 90 + 180 = 270, which pairs with the refracted angle
            // of 45.5.
            var skewAngleSignAdjust = law.RefractedAngle < 0 ? 180 : 0;
            return (law.BeamSkewAngle / 10.0 + skewAngleSignAdjust);
        }


        private static LawConfiguration CreateLawConfiguration(LawFileSerializer.Law law,
            IReadOnlyList<ElementConfiguration> elementConfigurations)
        {
            // File pulser and receiver numbers are one-based; subtracting 1 makes them zero-based.
            uint firstPulser = law.FirstPulser - 1;
            uint firstReceiver = law.FirstReceiver - 1;
            double delay = UnitUtils.Convert(law.GlobalDelay, UnitType.Nanosecond, UnitType.Second);

            double refractedAngle = GetLawRefractedAngle(law);

            double skewAngle = GetLawSkewAngle(law);

            // ScanExit becomes the primary offset and IndexExit the secondary offset.
            var lawPosition = new LawPosition(
                refractedAngle,
                skewAngle,
                UnitUtils.Convert(law.ScanExit, UnitType.Micrometer, UnitType.Meter),
                UnitUtils.Convert(law.IndexExit, UnitType.Micrometer, UnitType.Meter),
                UnitUtils.Convert(law.FocusingDepth, UnitType.Micrometer, UnitType.Meter)
            );

            return new LawConfiguration(firstPulser, firstReceiver, lawPosition, delay, elementConfigurations);
        }

        private static List<ElementConfiguration> CreateElementConfigurations(List<LawFileSerializer.LawElement> lawElements)
        {
            var elementConfigurations = new List<ElementConfiguration>();
            foreach (var element in lawElements)
            {
                ElementConfiguration elementConfiguration = CreateElementConfiguration(element);
                elementConfigurations.Add(elementConfiguration);
            }

            return elementConfigurations;
        }

        private static ElementConfiguration CreateElementConfiguration(LawFileSerializer.LawElement element)
        {
            // Emitter and receiver share the element's zero-based number, and every element is
            // switched on in both directions.
            return new ElementConfiguration(
                element.Number - 1,
                element.Number - 1,
                UnitUtils.Convert(element.TransmissionDelay, UnitType.Nanosecond, UnitType.Second),
                UnitUtils.Convert(element.ReceptionDelay, UnitType.Nanosecond, UnitType.Second),
                true,
                true
            );
        }
    }
}
