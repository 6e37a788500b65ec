/*
 * Checks law data against hardware and group limits. Each problem is added to the OpenResult's
 * Validation collection as a ValidationType instead of being thrown. Raw file laws are checked
 * only for refracted-angle order. The converted LawsConfiguration is checked in turn for element
 * counts against the connector, law counts against the context group list, and element delays
 * against the maximum given to the constructor. All five configuration checks always run, so one
 * call can add the same type more than once.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.File;
using Minoza.Model.Validation;

namespace Minoza.BusinessCore.FocalLaws
{
    public class LawFileValidator
    {
        private double PhasedArrayReceiverDelayMaximum { get; }

        public LawFileValidator(double phasedArrayReceiverDelayMaximum)
        {
            PhasedArrayReceiverDelayMaximum = phasedArrayReceiverDelayMaximum;
        }

        public void Validate(IReadOnlyList<LawFileSerializer.Law> laws, OpenResult results)
        {
            ValidateAnglesAreNotDecreasing(laws, results);
        }

        public void Validate
            (
                LawsConfiguration laws,
                IPhasedArrayConnector connector,
                IContextGroupList contextGroupList,
                OpenResult results
            )
        {
            ValidateElementQuantityPerLaw(laws, connector, results);
            ValidateElementQuantities(laws, connector, results);
            ValidateLawsQuantity(laws, contextGroupList, results);
            ValidateLawsQuantityPerGroup(laws, contextGroupList, results);
            ValidateElementOffDelays(laws, results);
        }

        internal void ValidateElementQuantityPerLaw(LawsConfiguration laws, IPhasedArrayConnector connector,
            OpenResult results)
        {
            if (laws.ElementsPerLaw > connector.ChannelQuantity)
            {
                results.Validation.Add(ValidationType.InvalidElementNumber);
            }
        }

        internal void ValidateElementQuantities(LawsConfiguration laws, IPhasedArrayConnector connector,
            OpenResult results)
        {
            // The highest element used is the last law's first pulser plus the elements per law,
            // and it must fit within the usable elements left after the connector's element
            // offset. For example, 16 elements with a last first pulser of 48 need 64: this passes
            // with a maximum of 64 and an offset of 0, but fails with an offset of 8 (64 > 56).
            if (GetAllElementQuantities(laws) >
                connector.MaximumUsableElementQuantity.Value - connector.ElementOffset.Value)
            {
                results.Validation.Add(ValidationType.InvalidElementNumber);
            }
        }

        internal void ValidateLawsQuantity(LawsConfiguration laws, IContextGroupList contextGroupList,
            OpenResult results)
        {
            if (!contextGroupList.IsValidContextQuantities(laws.LawCount))
            {
                results.Validation.Add(ValidationType.InvalidGroupCount);
            }
        }

        internal void ValidateLawsQuantityPerGroup(LawsConfiguration laws, IContextGroupList contextGroupList,
            OpenResult results)
        {
            if (!contextGroupList.IsValidContextQuantityPerGroup(laws.LawCount))
            {
                results.Validation.Add(ValidationType.InvalidGroupCount);
            }
        }

        internal void ValidateElementOffDelays(LawsConfiguration laws, OpenResult results)
        {
            foreach (LawConfiguration law in laws.Laws)
            {
                foreach (ElementConfiguration element in law.Elements)
                {
                    // Both delays are compared with the receiver delay maximum. The first element
                    // over the limit adds a single InvalidUtFile and ends the scan.
                    if (element.ReceptionDelay > PhasedArrayReceiverDelayMaximum ||
                        element.TransmissionDelay > PhasedArrayReceiverDelayMaximum)
                    {
                        results.Validation.Add(ValidationType.InvalidUtFile);
                        return;
                    }
                }
            }
        }

        internal void ValidateAnglesAreNotDecreasing(IReadOnlyList<LawFileSerializer.Law> laws, OpenResult results)
        {
            // Compares the raw file angles, before their sign and scale are changed. Equal
            // neighbours pass, and an empty list adds nothing.
            double? previousAngle = null;
            foreach (LawFileSerializer.Law law in laws)
            {
                if (!previousAngle.HasValue)
                {
                    previousAngle = law.RefractedAngle;
                }
                else
                {
                    var currentAngle = law.RefractedAngle;
                    if (currentAngle < previousAngle)
                    {
                        results.Validation.Add(ValidationType.RefractedAngleNotSorted);
                        return;
                    }

                    previousAngle = law.RefractedAngle;
                }
            }
        }

        private static uint GetAllElementQuantities(LawsConfiguration laws)
        {
            // Takes the last law as the one that reaches the highest element; an empty law list
            // makes Last throw.
            uint lastFirstPulser = laws.Laws.Last().FirstPulser;
            uint allElementQuantities = laws.ElementsPerLaw + lastFirstPulser;
            return allElementQuantities;
        }
    }
}
