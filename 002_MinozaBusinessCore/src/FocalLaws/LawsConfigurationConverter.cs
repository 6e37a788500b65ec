using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Unit;
using HFocalLawCalculatorCLI;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Outputs;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FocalLaws
{
    /// <summary>
    /// Converts a group's focal laws between the calculator output, the <see cref="LawsConfiguration"/>
    /// applied to the instrument and the context setups of a saved group.
    /// </summary>
    /// <remarks>
    /// In a <see cref="LawsConfiguration"/> an element's zero-based connector index is the element
    /// offset plus the law's first pulser (receiver) plus the element's emitter (receiver) number; the
    /// setup stores that connector index. Law delays are in seconds, context beam delays in
    /// microseconds.
    /// </remarks>
    internal static class LawsConfigurationConverter
    {
        /// <summary>
        /// Builds the laws from the calculator output. The calculator numbers elements from 0 within
        /// the connector range that starts at the given offsets.
        /// </summary>
        public static LawsConfiguration ConvertFromCalculator(GroupIdentifier groupId,
                                                              FocalLawCalculator.InputInformations inputInformations,
                                                              List<FocalLawCalculator.LawInformation> outputInformations,
                                                              IPhasedArrayProbe probe,
                                                              uint pulserElementOffset,
                                                              uint receiverElementOffset)
        {
            var laws = new List<LawConfiguration>(outputInformations.Count);
            foreach (var lawInformation in outputInformations)
            {
                var elements = lawInformation.ElementsInformations;
                uint firstPulser = elements.Count == 0 ? 0 : elements.Min(e => (uint)e.Emitter.Index);
                uint firstReceiver = elements.Count == 0 ? 0 : elements.Min(e => (uint)e.Receiver.Index);

                var elementConfigurations = elements
                    .Select(e => new ElementConfiguration(e.Emitter.Index - firstPulser,
                                                          e.Receiver.Index - firstReceiver,
                                                          e.Emitter.Delay,
                                                          e.Receiver.Delay,
                                                          e.Emitter.State,
                                                          e.Receiver.State))
                    .ToList();

                var position = lawInformation.PositionInformations;
                var lawPosition = new LawPosition(position.RefractedAngle, position.BeamSkewAngle,
                                                  position.PrimaryOffset, position.SecondaryOffset,
                                                  position.FocusingDepth);

                laws.Add(new LawConfiguration(firstPulser, firstReceiver, lawPosition, lawInformation.Delay,
                                              elementConfigurations));
            }

            uint elementsPerLaw = laws.Count == 0 ? 0 : (uint)laws[0].ElementCount;

            return new LawsConfiguration(groupId, probe, ConvertFormation(inputInformations.TypeOfLaw),
                                         elementsPerLaw, inputInformations.MaterialInformations.Velocity,
                                         laws, pulserElementOffset, receiverElementOffset);
        }

        /// <summary>
        /// Writes each law's focusing depth and element delays into the context setup of the same
        /// rank. Context setups must already be in the group setup, one per law.
        /// </summary>
        public static void ConvertToSetup(LawsConfiguration lawsConfiguration, ref ContextGroupSetup setup)
        {
            int count = Math.Min(lawsConfiguration.LawCount, setup.ContextSetups.Count);
            for (int i = 0; i < count; i++)
            {
                var law = lawsConfiguration.Laws[i];
                var contextSetup = setup.ContextSetups[i];

                contextSetup.FocusingDepth = law.FocusingDepth;
                contextSetup.EmitterElementOutputSetups = law.Elements
                    .Select(e => new ElementOutputSetup
                    {
                        Index = lawsConfiguration.PulserElementOffset + law.FirstPulser + e.EmitterNumber,
                        Delay = e.TransmissionDelay,
                        State = e.EmitterState,
                    })
                    .ToList();
                contextSetup.ReceiverElementOutputSetups = law.Elements
                    .Select(e => new ElementOutputSetup
                    {
                        Index = lawsConfiguration.ReceiverElementOffset + law.FirstReceiver + e.ReceiverNumber,
                        Delay = e.ReceptionDelay,
                        State = e.ReceiverState,
                    })
                    .ToList();
            }
        }

        /// <summary>
        /// Builds the laws saved in a group setup, one law per context setup in the order of the
        /// context ids. Element indexes are made relative to the given offsets again and each law
        /// delay is brought within the instrument's beam delay limits.
        /// </summary>
        public static LawsConfiguration ConvertFromSetup(GroupIdentifier groupId,
                                                         ContextGroupSetup groupSetup,
                                                         IPhasedArrayProbe probe,
                                                         double materialVelocity,
                                                         uint pulserElementOffset,
                                                         uint receiverElementOffset,
                                                         IDataLayerCapabilities capabilities)
        {
            var beamDelayLimits = capabilities.GetBeamDelayLimits();
            double minimumDelay = UnitUtils.Convert(beamDelayLimits.LowerBoundary, UnitType.Microsecond, UnitType.Second);
            double maximumDelay = UnitUtils.Convert(beamDelayLimits.UpperBoundary, UnitType.Microsecond, UnitType.Second);

            var laws = new List<LawConfiguration>(groupSetup.ContextSetups.Count);
            foreach (var contextSetup in groupSetup.ContextSetups.OrderBy(c => c.ID))
            {
                var emitters = contextSetup.EmitterElementOutputSetups ?? new List<ElementOutputSetup>();
                var receivers = contextSetup.ReceiverElementOutputSetups ?? new List<ElementOutputSetup>();

                uint firstPulser = emitters.Count == 0 ? 0 : emitters.Min(e => e.Index) - pulserElementOffset;
                uint firstReceiver = receivers.Count == 0 ? 0 : receivers.Min(e => e.Index) - receiverElementOffset;

                var elementConfigurations = new List<ElementConfiguration>();
                int elementCount = Math.Max(emitters.Count, receivers.Count);
                for (int i = 0; i < elementCount; i++)
                {
                    // An element missing on one side is an inactive element of that side.
                    var emitter = i < emitters.Count ? emitters[i] : null;
                    var receiver = i < receivers.Count ? receivers[i] : null;
                    elementConfigurations.Add(new ElementConfiguration(
                        emitter == null ? 0 : emitter.Index - pulserElementOffset - firstPulser,
                        receiver == null ? 0 : receiver.Index - receiverElementOffset - firstReceiver,
                        emitter?.Delay ?? 0,
                        receiver?.Delay ?? 0,
                        emitter?.State ?? false,
                        receiver?.State ?? false));
                }

                var lawPosition = new LawPosition(contextSetup.RefractedAngle, contextSetup.SkewAngle,
                                                  contextSetup.IndexOffset, contextSetup.ScanOffset,
                                                  contextSetup.FocusingDepth);
                double delay = UnitUtils.Convert(contextSetup.BeamDelay, UnitType.Microsecond, UnitType.Second);
                delay = Math.Min(Math.Max(delay, minimumDelay), maximumDelay);

                laws.Add(new LawConfiguration(firstPulser, firstReceiver, lawPosition, delay, elementConfigurations));
            }

            uint elementsPerLaw = laws.Count == 0 ? 0 : (uint)laws[0].ElementCount;

            return new LawsConfiguration(groupId, probe, SetupEnumsConverter.Convert(groupSetup.BeamFormationType),
                                         elementsPerLaw, materialVelocity, laws, pulserElementOffset,
                                         receiverElementOffset);
        }

        private static FormationType ConvertFormation(FocalLawCalculator.ScanType scanType)
        {
            switch (scanType)
            {
                case FocalLawCalculator.ScanType.Sectorial:
                    return FormationType.Sectorial;
                case FocalLawCalculator.ScanType.Linear:
                    return FormationType.Linear;
                case FocalLawCalculator.ScanType.Compound:
                    return FormationType.Compound;
                default:
                    throw new NotSupportedException($"Unsupported calculator law type {scanType}.");
            }
        }
    }
}
