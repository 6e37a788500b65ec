/*
 * Turns phased-array beam-generation parameters into an input record for the external focal law
 * calculator, runs it, then adjusts the laws it returns to match the probe's element numbering and
 * orientation. Calculate drives the sequence: optional debug dump of the setup, input building
 * (GetInputInformations and its Set* helpers), fixes and validation of the input, the static
 * Calculator.Calculate call, then per-law corrections in FixCalculatorOutput and an optional dump
 * of the laws. The input builders depend on call order, since some fields written earlier are read
 * later. The element remapping helpers change the Elements objects of the returned list in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using FoundationCLI.Geometry3D;
using static HFocalLawCalculatorCLI.FocalLawCalculator;
using LawPosition = HFocalLawCalculatorCLI.FocalLawCalculator.LawPosition;
using Minoza.BusinessCore.DelayCalculator.Converters;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using Minoza.Diagnostics;
using Minoza.Diagnostics.Model;
using Minoza.Model;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.MultiElement;
using HfocalCalculatorFocusingType = HFocalLawCalculatorCLI.FocalLawCalculator.FocusingDepthType;
using HfocalCalculatorWedgeType = HFocalLawCalculatorCLI.FocalLawCalculator.WedgeType;

namespace Minoza.BusinessCore.DelayCalculator
{
    /// <summary>
    /// An IPaCalculator for the older calculator. Its only per-instance state is the serializer, so
    /// one instance can serve repeated Calculate calls.
    /// </summary>
    internal class OldFocalLawCalculator : IPaCalculator
    {
        /// <summary>
        /// Built for the old calculator (isNewCalculator: false). Its file number is advanced once
        /// per Calculate call, before either debug save runs.
        /// </summary>
        private readonly DelayCalculatorSerializer _serializer;

        #region --- Constructors ---
        public OldFocalLawCalculator()
        {
            // Both lists start empty, and no method shown here adds to them.
            CalculatorErrors = new List<DelayCalculatorError>();
            FocalizationPoints = new List<Point>();
            _serializer = new DelayCalculatorSerializer(isNewCalculator: false);
        }
        #endregion

        #region --- Properties ---
        public DelayCalculatorType Type => DelayCalculatorType.HfocalCalculator;

        public List<DelayCalculatorError> CalculatorErrors { get; }

        /// <summary>
        /// Contains list of 3D positions, which are used for different beam formation type.
        /// For every beam formation type should be used different calculation points.
        /// </summary>
        public List<Point> FocalizationPoints { get; }
        #endregion

        #region --- Interface IPaCalculator ---
        /// <summary>
        /// Returns the exact input record passed to the calculator together with its corrected
        /// laws. Any failure in input building, validation, calculation or output fixing is logged
        /// as two error messages (text, then stack trace) and rethrown with throw;, which keeps the
        /// original stack trace. Failures inside the two debug save helpers are logged there and
        /// never reach this handler.
        /// </summary>
        public virtual Tuple<InputInformations, List<LawInformation>> Calculate(IPhasedArrayBeamGenerationParameters paBeamFormation)
        {
            try
            {
                _serializer.IncrementFileNumber();
                // Runs before the input is built, so a setup dump still exists when a later step
                // throws.
                SaveSetupIfNeeded(paBeamFormation);

                InputInformations calculatorInput = GetInputInformations(paBeamFormation);
                // Must come before validation: it can change the specimen type from Pipe to Plate,
                // and ValidateCalculatorInput tests that type.
                FixCalculatorInput(paBeamFormation, calculatorInput);
                ValidateCalculatorInput(calculatorInput);

                // Statically imported from FocalLawCalculator through the using static directive.
                List<LawInformation> hfocalLaws = Calculator.Calculate(calculatorInput);

                // Receives the same input record, because the DMA-SM remapping reads probe element
                // counts and the first used element from it.
                FixCalculatorOutput(paBeamFormation, calculatorInput, hfocalLaws);
                SaveLawsIfNeeded(hfocalLaws);

                return new Tuple<InputInformations, List<LawInformation>>(calculatorInput, hfocalLaws);
            }
            catch (Exception exception)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Error, exception.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.Error, exception.StackTrace);
                // A bare throw keeps the original stack; throw exception would reset it.
                throw;
            }
        }
        #endregion

        #region --- HFocal Calculator ---
        /// <summary>
        /// Chooses a builder from both the runtime interface and BeamFormationType, and both must
        /// agree. Sectorial accepts Sectorial and LateralSectorial. Linear accepts any type for
        /// which IsLinear() is true. Compound accepts only Compound. A parameters object whose
        /// interface and formation type do not match, for example a sectorial object marked
        /// Compound that is not ICompoundBeamGenerationParameters, ends in the
        /// InvalidOperationException. The checks run in that order, so an object that implements
        /// several interfaces is built by the first match.
        /// </summary>
        internal static InputInformations GetInputInformations(ICommonBeamGenerationParameters beamGenerationParameters)
        {
            InputInformations inputInformations = new InputInformations();

            if (beamGenerationParameters is ISectorialBeamGenerationParameters sectorialBeamGenerationParameters && 
                (beamGenerationParameters.BeamFormationType == FormationType.Sectorial || beamGenerationParameters.BeamFormationType == FormationType.LateralSectorial))
            {
                SetSectorialCalculatorInput(inputInformations, sectorialBeamGenerationParameters);
            }
            else if (IsFormationLinear(beamGenerationParameters))
            {
                // The cast cannot fail, because IsFormationLinear has already checked the
                // interface.
                ILinearBeamGenerationParameters linearBeamGenerationParameters = (ILinearBeamGenerationParameters)beamGenerationParameters;
                SetLinearCalculatorInput(inputInformations, linearBeamGenerationParameters);
            }
            else if (beamGenerationParameters is ICompoundBeamGenerationParameters compoundBeamGenerationParameters && 
                     beamGenerationParameters.BeamFormationType == FormationType.Compound)
            {
                SetCompoundCalculatorInput(inputInformations, compoundBeamGenerationParameters);
            }
            else
            {
                throw new InvalidOperationException("Beam parameter is of the wrong type");
            }

            return inputInformations;
        }

        /// <summary>
        /// Does nothing unless DebugOptions.PaCalcSerializeSetup is set. Every exception from the
        /// converters or the serializer is logged and swallowed, so a debug dump never stops a
        /// calculation.
        /// </summary>
        private void SaveSetupIfNeeded(IPhasedArrayBeamGenerationParameters beamFormation)
        {
            if (!DebugOptions.PaCalcSerializeSetup)
            {
                return;
            }

            try
            {
                // The second argument is passed as true to the setup converter. The formation and
                // ray converters read the same beam parameters.
                DelayCalculatorCLI.PaSetup paSetup = SetupConverter.ConvertToPaSetup(beamFormation, true);
                DelayCalculatorCLI.PaFormation paFormation = FormationConverter.ConvertToPaFormation(beamFormation);
                DelayCalculatorCLI.RayInformation rayInformations = RayInformationConverter.ConvertToRayInformation(beamFormation);
                _serializer.SaveSetupIfRequested(paSetup, paFormation, rayInformations, "SaveSetupIfNeeded");
            }
            catch (Exception e)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Error, e.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.Error, e.StackTrace);
            }
        }

        /// <summary>
        /// Follows the same rules as SaveSetupIfNeeded, controlled by
        /// DebugOptions.PaCalcSerializeLaws. It converts the already corrected laws, so the dump
        /// shows what Calculate returns.
        /// </summary>
        private void SaveLawsIfNeeded(List<LawInformation> hfocalLaws)
        {
            if (!DebugOptions.PaCalcSerializeLaws)
            {
                return;
            }

            try
            {
                List<DelayCalculatorCLI.LawInformation> laws = LawInformationConverter.ConvertToLaws(hfocalLaws);
                _serializer.SaveLawsIfRequested(laws);
            }
            catch (Exception e)
            {
                DiagnosticsLibrary.SendMessage(LevelEnum.Error, e.Message);
                DiagnosticsLibrary.SendMessage(LevelEnum.Error, e.StackTrace);
            }
        }

        /// <summary>
        /// Patches the built input for cases that need different values. A single-wedge probe on a
        /// circumferential specimen gets a wedge width of 0. A DualLinearCorrosion probe on a
        /// circumferential specimen is sent as a Plate, and only the Type field changes, so
        /// PipeRadius and TransformationAngle keep the values written by
        /// SetSpecimenToCommonCalculatorInputSettings.
        /// </summary>
        private static void FixCalculatorInput(IPhasedArrayBeamGenerationParameters paBeamFormation, InputInformations setup)
        {
            ISpecimen specimen = paBeamFormation.Specimen;
            ProbeConfigurationType configurationType = paBeamFormation.Probe.ProbeConfigurationType;

            // Dual wedges keep their width here, even on circumferential specimens.
            if (!paBeamFormation.Probe.Wedge.IsDual)
            {
                if (IsCircumferential(specimen))
                {
                    setup.WedgeInformations.Width = 0.0;
                }
            }

            // Checked separately from the wedge test, so a DualLinearCorrosion probe with a
            // non-dual wedge on a circumferential specimen gets both changes.
            if (configurationType == ProbeConfigurationType.DualLinearCorrosion)
            {
                if (IsCircumferential(specimen))
                {
                    setup.SpecimenInformations.Type = SpecimenType.Plate;
                }
            }
        }

        /// <summary>
        /// Rejects true-depth focusing on a Pipe-type specimen whose transformation angle is 0.
        /// GetTransformationAngle gives 0 only for specimens that are not circumferential, so a
        /// Pipe/CurvedPlate/Bar scanned in another orientation is refused. A circumferential one
        /// (angle 90) passes, and so does a specimen that FixCalculatorInput changed to Plate.
        /// </summary>
        private static void ValidateCalculatorInput(InputInformations calcInput)
        {
            bool isTrueDepthEnabled = calcInput.FocusingDepthType == HfocalCalculatorFocusingType.TrueDepth;
            bool isSpecimenPipe = calcInput.SpecimenInformations.Type == SpecimenType.Pipe;
            // It is not really checking if the wedge is sectorial, due to Hfocal API lack of data.
            bool isWedgeSectorial = Comparison.AreApproximatelyEqual(calcInput.SpecimenInformations.TransformationAngle, 0);

            // All three conditions must be true, so sound-path focusing on any specimen passes.
            if (isSpecimenPipe && isWedgeSectorial && isTrueDepthEnabled)
            {
                throw new NotSupportedException("True depth focusing is only supported on plates");
            }
        }

        /// <summary>
        /// Post-processes the calculator's laws in place. A reversed probe in Compound formation
        /// gets its law order reversed. Then each law passes through FixLawInformation with flags
        /// computed once here, and the wedge length plus primary offset is handed in as two
        /// separate values.
        /// </summary>
        private static void FixCalculatorOutput(IPhasedArrayBeamGenerationParameters paBeamFormation, InputInformations setup, List<LawInformation> laws)
        {
            IPhasedArrayProbe probe = paBeamFormation.Probe;
            double offsetPrimaryGeo = probe.Wedge.Length;
            double offsetPrimaryUt = probe.Wedge.Offset.Primary;

            bool isWedgeReversed = probe.Orientation == TransducerOrientation.Reverse;

            // Reverses the order of the laws in the list, not the elements inside each law, and
            // does this before the per-law fixes.
            if (isWedgeReversed && paBeamFormation.BeamFormationType == FormationType.Compound)
            {
                laws.Reverse();
            }

            // For a single wedge, an unknown wedge also qualifies. For a dual wedge only
            // IsContactWedge counts. This matches the input side, which sends a primary offset of
            // 0 for Contact and Unknown wedge models, so the offset is restored here.
            bool fixPrimaryOffset;
            if (probe.Wedge is IPhasedArraySingleWedge phasedArrayWedge)
            {
                fixPrimaryOffset = probe.IsContactWedge || phasedArrayWedge.IsUnknown;
            }
            else
            {
                fixPrimaryOffset = probe.IsContactWedge;
            }

            // Pitch-catch receiver delay mirroring applies only to non-linear formations that have
            // a receiver. Even then FixLawInformation uses it only for probes that take none of
            // the earlier remap branches.
            bool reverseReceiverDelaysForPitchCatch = paBeamFormation.HasReceiver && 
                                                      paBeamFormation.BeamFormationType != FormationType.Linear;

            foreach (LawInformation lawInformation in laws)
            {
                FixLawInformation(fixPrimaryOffset, lawInformation, offsetPrimaryGeo, offsetPrimaryUt, probe, setup, 
                    reverseReceiverDelaysForPitchCatch);
            }
        }

        /// <summary>
        /// Corrects a single law in place: optional primary offset shift, sign fix for the
        /// refracted angle, then at most one of four element adjustments. The branch order decides
        /// which adjustment wins: Dlc-odd comes first, then DMA-SM, then Dual probe type, then
        /// pitch-catch mirroring.
        /// </summary>
        private static void FixLawInformation(bool fixPrimaryOffset, LawInformation lawInformation, double wedgeLength, 
            double wedgeOffsetPrimary, IPhasedArrayProbe probe, InputInformations setup, bool reverseReceiverDelaysForPitchCatch)
        {
            // Adds the wedge length and primary offset that SetPhasedArrayWedgeSettings left at 0
            // for contact and unknown wedges. For example, a length of 0.04 and an offset of 0.005
            // shift the law's primary offset by 0.045.
            if (fixPrimaryOffset)
            {
                lawInformation.PositionInformations.PrimaryOffset += wedgeLength + wedgeOffsetPrimary;
            }

            LawPosition lawPosition = lawInformation.PositionInformations;

            // A negative refracted angle is turned into the same beam pointed the other way. For
            // example, refracted -30 with skew 0 becomes refracted 30 with skew 180. The skew is
            // not reduced modulo 360, so a skew of 270 becomes 450.
            if (lawPosition.RefractedAngle < 0)
            {
                lawPosition.RefractedAngle *= -1;
                lawPosition.BeamSkewAngle += 180;
            }

            // Each remap helper returns the list it was given, with its elements changed.
            // RemapElementsForDmaSm is the only one that builds a new, reordered list.
            if (probe.IsProbeDlcOdd)
            {
                lawInformation.ElementsInformations = RemapElements(lawInformation.ElementsInformations, probe.Pulser.Elements, 
                    probe.Receiver.Elements);
            }
            else if (probe.IsProbeDmaSm)
            {
                lawInformation.ElementsInformations = RemapElementsForDmaSm(setup, lawInformation.ElementsInformations, probe);
            }
            else if (probe.ProbeType == ProbeType.Dual)
            {
                lawInformation.ElementsInformations = ApplyElementReceiverNumber(lawInformation.ElementsInformations, probe.Receiver.Elements);
            }
            else
            {
                // Reached only for probes that are not Dlc-odd, not DMA-SM and not Dual.
                if (reverseReceiverDelaysForPitchCatch)
                {
                    lawInformation.ElementsInformations = ReverseReceiverDelaysForPitchCatch(lawInformation.ElementsInformations);
                }
            }
        }

        /// <summary>
        /// Works in place. clone is the same list instance, so the caller's Elements objects are
        /// changed and nothing is copied.
        /// </summary>
        private static List<Elements> ReverseReceiverDelaysForPitchCatch(List<Elements> elementInformations)
        {
            //The pitch-catch laws should look like as they are back-reflected.
            List<Elements> clone = elementInformations;
            // Only receiver delays are written and only emitter delays are read, so changing
            // entries while looping cannot corrupt values still to be read.
            for (int i = 0; i < elementInformations.Count; i++)
            {
                // Mirror index. With 4 elements, receiver 0 takes emitter 3's delay, receiver 1
                // takes emitter 2's, and so on. A single-element law pairs with itself.
                int emitterElementIndex = elementInformations.Count - i - 1;
                clone[i].Receiver.Delay = elementInformations[emitterElementIndex].Emitter.Delay;
            }

            return clone;
        }

        /// <summary>
        /// Replaces each receiver index from the calculator, a position in the probe's receiver
        /// element list, with that element's Number. The list and its Elements are changed in place
        /// and returned. The count check only makes sure the law has no more elements than the
        /// receiver list has.
        /// </summary>
        private static List<Elements> ApplyElementReceiverNumber(List<Elements> elementInformations, IReadOnlyList<IPhasedArrayElement> receiver)
        {
            if (elementInformations.Count > receiver.Count)
            {
                throw new ArgumentException("Element list count from calculator is greater than receiver element list count in PhasedArrayProbe. " +
                                            "Laws can have less or even elements, but not more.");
            }

            List<Elements> clone = elementInformations;
            for (int i = 0; i < clone.Count; i++)
            {
                // The calculator index is used as a list position. For example, Index 2 becomes
                // receiver[2].Number, cast to byte.
                clone[i].Receiver.Index = (byte)receiver[clone[i].Receiver.Index].Number;
            }

            return clone;
        }

        /// <summary>
        /// Same as ApplyElementReceiverNumber, but also maps emitter indices through the pulser
        /// list. Only the receiver count is checked against the law's element count.
        /// </summary>
        private static List<Elements> RemapElements(List<Elements> elementInformations, IReadOnlyList<IPhasedArrayElement> pulser,
            IReadOnlyList<IPhasedArrayElement> receiver)
        {
            if (elementInformations.Count > receiver.Count)
            {
                throw new ArgumentException("Element list count from calculator is greater than receiver element list count in PhasedArrayProbe. " +
                                            "Laws can have less or even elements, but not more.");
            }

            List<Elements> clone = elementInformations;
            for (int i = 0; i < clone.Count; i++)
            {
                // Emitter and receiver are mapped through their own lists, so the two can get
                // different numbers for the same calculator index.
                clone[i].Emitter.Index = (byte)pulser[clone[i].Emitter.Index].Number;
                clone[i].Receiver.Index = (byte)receiver[clone[i].Receiver.Index].Number;
            }

            return clone;
        }

        /// <summary>
        /// This method is used for remapping Hfocal Law Elements into Array.Sm (DMA)
        /// </summary>
        private static List<Elements> RemapElementsForDmaSm(InputInformations setup, ICollection<Elements> elementInformations, 
            IPhasedArrayProbe probe)
        {
            // The calculator numbered elements in the transposed order set up in
            // SetPhasedArrayElementSettings and GetFirstUsedElement. Each index is first
            // transposed back with GetRevertedElementIndex, then used as a position in the probe's
            // pulser or receiver list.
            IReadOnlyList<IPhasedArrayElement> emitterElements = probe.Pulser.Elements;
            IReadOnlyList<IPhasedArrayElement> receiverElements = probe.Receiver.Elements;

            if (elementInformations.Count > receiverElements.Count)
            {
                throw new ArgumentException("Element list count from calculator is greater than receiver element list count in PhasedArrayProbe. " +
                                            "Laws can have less or even elements, but not more.");
            }

            // The result is rebuilt in emitter order, not in the order the calculator returned.
            Elements[] sortedElements = new Elements[elementInformations.Count];
            // Reverted in the same way as the element indices, so the slot offsets below start at
            // 0 for the first element of the aperture.
            int firstUsedElement = GetRevertedElementIndex(setup, setup.FirstUsedElement);

            foreach (Elements elementInformation in elementInformations)
            {
                int newEmitterElementIndex = GetRevertedElementIndex(setup, elementInformation.Emitter.Index);
                int newReceiverElementIndex = GetRevertedElementIndex(setup, elementInformation.Receiver.Index);
                elementInformation.Emitter.Index = (byte)emitterElements[newEmitterElementIndex].Number;
                elementInformation.Receiver.Index = (byte)receiverElements[newReceiverElementIndex].Number;

                // Slot equals the reverted emitter index minus the reverted first element. An
                // index outside 0..Count-1 throws IndexOutOfRangeException. Two elements mapping
                // to the same slot leave the later one in place and a null in the slot that was
                // never filled.
                sortedElements[newEmitterElementIndex - firstUsedElement] = elementInformation;
            }

            // "Take" to avoid returning last element of the array as default value. It should be always the last if sorted correctly, 
            // due to "elementInformations.Count" is the correct length of the array, but just in case.      
            return new List<Elements>(sortedElements.Take(elementInformations.Count));
        }

        /// <summary>
        /// Transposes a flat index between two row-major layouts. With P =
        /// ElementQuantityOnPrimaryAxis and S = ElementQuantityOnSecondaryAxis, an index k*P + r
        /// becomes r*S + k. For example, P = 4, S = 2 and index 5: basek = 1, remainder 1, result
        /// 1*2 + 1 = 3. Integer division truncates, so inputs must be non-negative. P must not be
        /// 0.
        /// </summary>
        private static int GetRevertedElementIndex(InputInformations setup, int elementIndex)
        {
            // Integer division gives the row along the secondary axis, and the remainder is the
            // position along the primary axis.
            int basek = elementIndex / setup.ProbeInformations.ElementQuantityOnPrimaryAxis;
            return (elementIndex - basek * setup.ProbeInformations.ElementQuantityOnPrimaryAxis) * setup.ProbeInformations.ElementQuantityOnSecondaryAxis + basek;
        }

        /// <summary>
        /// Requires both the interface and a formation type that IsLinear() accepts.
        /// GetInputInformations relies on this before its cast.
        /// </summary>
        private static bool IsFormationLinear(ICommonBeamGenerationParameters beamGenerationParameters)
        {
            return beamGenerationParameters is ILinearBeamGenerationParameters && beamGenerationParameters.BeamFormationType.IsLinear();
        }

        /// <summary>
        /// StartAngle is a shared field: here it carries the first refracted angle, while the end
        /// angle and step go into SectorialInformations.
        /// </summary>
        private static void SetSectorialCalculatorInput(InputInformations calculatorInput, ISectorialBeamGenerationParameters sectorialParameters)
        {
            calculatorInput.TypeOfLaw = ScanType.Sectorial;
            calculatorInput.FirstUsedElement = GetFirstUsedElement(sectorialParameters.FirstElement.Value, sectorialParameters.Probe);
            calculatorInput.ElementUsedQuantityPrimaryAxis = GetElementUsedQuantityPrimaryAxis(sectorialParameters);
            calculatorInput.StartAngle = sectorialParameters.FirstBeamRefractedAngle.Value;
            calculatorInput.SectorialInformations.EndAngle = sectorialParameters.LastBeamRefractedAngle.Value;
            calculatorInput.SectorialInformations.AngleResolution = sectorialParameters.BeamRefractedAngleStep.Value;
            // Start and end skew are the same value, so only one skew angle is requested, whatever
            // the resolution.
            calculatorInput.SectorialInformations.SkewStartAngle = sectorialParameters.SkewAngle;
            calculatorInput.SectorialInformations.SkewEndAngle = sectorialParameters.SkewAngle;
            // The same value is used for Compound. With start equal to end it does not change the
            // skew range.
            calculatorInput.SectorialInformations.SkewAngleResolution = 5;
            calculatorInput.ElementUsedQuantitySecondaryAxis = GetElementUsedQuantitySecondaryAxis(sectorialParameters);

            SetPhasedArrayCalculatorInput(calculatorInput, sectorialParameters);
        }

        private static void SetLinearCalculatorInput(InputInformations calculatorInput, ILinearBeamGenerationParameters linearParameters)
        {
            //Formula suggested by Hfocal team to work in both Linear/Linear-TFM
            uint quantityOfLaw = (uint)Math.Ceiling((linearParameters.LastElement.Value - linearParameters.FirstElement.Value - linearParameters.ElementAperture.Value + 2) 
                                                    / linearParameters.ElementStep.Value);
            // Number of aperture positions from the 1-based first and last elements. For first 1,
            // last 16, aperture 8, step 1: (16 - 1 - 8 + 2) / 1 = 9 laws, covering elements 1..8
            // up to 9..16. Math.Ceiling rounds up a fractional quotient, and the result is cast to
            // uint.
            calculatorInput.TypeOfLaw = ScanType.Linear;
            calculatorInput.FirstUsedElement = GetFirstUsedElement(linearParameters.FirstElement.Value, linearParameters.Probe);
            calculatorInput.ElementUsedQuantityPrimaryAxis = GetElementUsedQuantityPrimaryAxis(linearParameters);
            calculatorInput.StartAngle = linearParameters.BeamRefractedAngle.Value;
            calculatorInput.LinearInformations.ElementResolution = linearParameters.ElementStep.Value;
            calculatorInput.LinearInformations.QuantityOfLaw = quantityOfLaw;
            calculatorInput.ElementUsedQuantitySecondaryAxis = GetElementUsedQuantitySecondaryAxis(linearParameters);

            SetPhasedArrayCalculatorInput(calculatorInput, linearParameters);
        }

        /// <summary>
        /// Compound uses the aperture and the full secondary axis as they are, with none of the
        /// DMA-SM transposition the sectorial and linear builders apply to element counts.
        /// GetFirstUsedElement still transposes the first element for DMA-SM probes.
        /// </summary>
        private static void SetCompoundCalculatorInput(InputInformations calculatorInput, ICompoundBeamGenerationParameters compoundParameters)
        {
            calculatorInput.TypeOfLaw = ScanType.Compound;
            calculatorInput.FirstUsedElement = GetFirstUsedElement(compoundParameters.FirstElement.Value, compoundParameters.Probe);
            // Passed unchanged as a byte, so an aperture above 255 wraps.
            calculatorInput.ElementUsedQuantityPrimaryAxis = (byte)compoundParameters.ElementAperture.Value;
            calculatorInput.StartAngle = compoundParameters.FirstBeamRefractedAngle.Value;
            calculatorInput.SectorialInformations.EndAngle = compoundParameters.LastBeamRefractedAngle.Value;
            calculatorInput.SectorialInformations.AngleResolution = compoundParameters.BeamRefractedAngleStep.Value;
            calculatorInput.SectorialInformations.SkewStartAngle = 0;
            calculatorInput.SectorialInformations.SkewEndAngle = 0;
            calculatorInput.SectorialInformations.SkewAngleResolution = 5;
            // Converted from 1-based to 0-based, in the same way GetFirstUsedElement subtracts 1
            // from the first element.
            calculatorInput.CompoundInformations.LastUsedElement = (byte)(compoundParameters.LastElement.Value - 1);
            calculatorInput.ElementUsedQuantitySecondaryAxis = (byte)compoundParameters.Probe.Pulser.SecondaryAxis.ElementQuantity;

            SetPhasedArrayCalculatorInput(calculatorInput, compoundParameters);
        }

        /// <summary>
        /// The call order matters. Probe settings must come before element settings, because
        /// SetPhasedArrayElementSettings reads ElementQuantityOnPrimaryAxis to build element
        /// numbers for Dlc-odd and DMA-SM probes.
        /// </summary>
        private static void SetCommonCalculatorInputSettings(InputInformations calculatorInput, IPhasedArrayProbe probe,
            IProbePositioning probePositioning, ISpecimen specimen)
        {
            SetSpecimenToCommonCalculatorInputSettings(calculatorInput, specimen);
            SetPhasedArrayProbeSettings(calculatorInput, probe, probePositioning);
            SetPhasedArrayWedgeSettings(calculatorInput, probe.Orientation, probe.Wedge);
            SetPhasedArrayElementSettings(calculatorInput, probe);
        }

        /// <summary>
        /// Runs after the formation-specific fields are set. It must write
        /// MaterialInformations.Velocity before SetCommonCalculatorInputSettings, because a Contact
        /// wedge copies that velocity as its own.
        /// </summary>
        private static void SetPhasedArrayCalculatorInput(InputInformations calculatorInput, IPhasedArrayBeamGenerationParameters phasedArrayParameters)
        {
            // Focus depth is converted to meters from whatever unit it carries. Velocity below is
            // passed without any unit conversion.
            calculatorInput.StartDepth = UnitUtils.Convert(phasedArrayParameters.FocusDepth.Value, phasedArrayParameters.FocusDepth.Unit, UnitType.Meter);
            calculatorInput.FocusingDepthType = ConvertFocusingDepthType(phasedArrayParameters.FocusingDepthType);
            calculatorInput.MaterialInformations.Velocity = phasedArrayParameters.Velocity.TotalVelocity.Value;
            SetCommonCalculatorInputSettings(calculatorInput, phasedArrayParameters.Probe, phasedArrayParameters.ProbePositioning, phasedArrayParameters.Specimen);
        }

        /// <summary>
        /// Type, transformation angle and radius are all derived from the same PartType, so they
        /// stay consistent. A Plate gets Type Plate, angle 0 and radius 0.
        /// </summary>
        private static void SetSpecimenToCommonCalculatorInputSettings(InputInformations calculatorInput, ISpecimen specimen)
        {
            SpecimenInformation specimenInformation = calculatorInput.SpecimenInformations;
            SpecimenType type = ConvertSpecimenType(specimen);
            specimenInformation.Type = type;
            specimenInformation.TransformationAngle = GetTransformationAngle(specimen);
            specimenInformation.PipeRadius = GetPipeRadius(specimen);
        }

        /// <summary>
        /// 90 for a circumferential scan, otherwise 0. ValidateCalculatorInput reads 0 as the case
        /// to reject for true depth.
        /// </summary>
        private static double GetTransformationAngle(ISpecimen specimen)
        {
            return IsCircumferential(specimen) ? 90 : 0;
        }

        /// <summary>
        /// Pipe and CurvedPlate read the orientation from specimen.Pipe, and Bar reads it from
        /// specimen.Bar. Any other part type, Plate included, is never circumferential.
        /// </summary>
        private static bool IsCircumferential(ISpecimen specimen)
        {
            PartType partType = specimen.PartType.Value;
            if (partType == PartType.Pipe || partType == PartType.CurvedPlate)
            {
                return IsCircumferential(specimen.Pipe.ScanOrientation);
            }

            return partType == PartType.Bar && IsCircumferential(specimen.Bar.ScanOrientation);
        }

        private static bool IsCircumferential(IObservableValue<ScanOrientation> scanOrientation)
        {
            return scanOrientation.Value == ScanOrientation.Circumferential;
        }

        /// <summary>
        /// Pipe and CurvedPlate use the pipe's outer radius and Bar uses the bar radius, all
        /// converted to meters. Every other part type sends 0.
        /// </summary>
        private static double GetPipeRadius(ISpecimen specimen)
        {
            PartType partType = specimen.PartType.Value;
            switch (partType)
            {
                case PartType.Pipe:
                case PartType.CurvedPlate:
                    return GetUnitConvertedRadius(specimen.Pipe.OuterRadius);
                case PartType.Bar:
                    return GetUnitConvertedRadius(specimen.Bar.Radius);
                default:
                    return 0;
            }
        }

        private static double GetUnitConvertedRadius(IObservableValue<double> radius)
        {
            return UnitUtils.Convert(radius.Value, radius.Unit, UnitType.Meter);
        }

        /// <summary>
        /// Every curved part (Pipe, CurvedPlate, Bar) is sent to the calculator as a Pipe. Any
        /// other PartType than these four throws, and the message names the value.
        /// </summary>
        private static SpecimenType ConvertSpecimenType(ISpecimen specimen)
        {
            switch (specimen.PartType.Value)
            {
                case PartType.Plate:
                    return SpecimenType.Plate;
                case PartType.Pipe:
                case PartType.CurvedPlate:
                case PartType.Bar:
                    return SpecimenType.Pipe;
                default:
                    throw new InvalidOperationException($"Unknown PartType ({specimen.PartType.Value})");
            }
        }

        /// <summary>
        /// Only TrueDepthFocusing maps to TrueDepth. Half-path, projection and unfocused all become
        /// SoundPath, so the calculator cannot tell them apart. Any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static HfocalCalculatorFocusingType ConvertFocusingDepthType(FocusingType focusingDepthType)
        {
            switch (focusingDepthType)
            {
                case FocusingType.TrueDepthFocusing:
                    return HfocalCalculatorFocusingType.TrueDepth;
                case FocusingType.HalfPathFocusing:
                case FocusingType.Projection:
                case FocusingType.UnfocusedFocusing:
                    return HfocalCalculatorFocusingType.SoundPath;
                default:
                    throw new ArgumentOutOfRangeException(nameof(focusingDepthType), focusingDepthType, null);
            }
        }

        /// <summary>
        /// All values come from the pulser side of the probe. Element counts are cast to byte, so
        /// counts above 255 wrap. Skew comes from the probe positioning, not from the probe itself.
        /// </summary>
        private static void SetPhasedArrayProbeSettings(InputInformations calculatorInput, IPhasedArrayProbe probe, IProbePositioning probePositioning)
        {
            calculatorInput.ProbeInformations.ElementQuantityOnPrimaryAxis = (byte)probe.Pulser.PrimaryAxis.ElementQuantity;
            calculatorInput.ProbeInformations.ElementQuantityOnSecondaryAxis = (byte)probe.Pulser.SecondaryAxis.ElementQuantity;
            calculatorInput.ProbeInformations.ProbeSkewAngle = probePositioning.Skew.Value;
            calculatorInput.ProbeInformations.SpacingOnPrimaryAxis = probe.Pulser.PrimaryAxis.ElementPitch;
            calculatorInput.ProbeInformations.SpacingOnSecondaryAxis = probe.Pulser.SecondaryAxis.ElementPitch;
        }

        /// <summary>
        /// Sets the reversed flag first, then passes the wedge to the overload that matches its
        /// interface. A wedge that is neither single nor dual, or null, throws ArgumentException.
        /// </summary>
        private static void SetPhasedArrayWedgeSettings(InputInformations calculatorInput, TransducerOrientation probeOrientation,
            IPhasedArrayWedge wedge)
        {
            calculatorInput.WedgeInformations.IsProbeReversed = probeOrientation == TransducerOrientation.Reverse;
            if (wedge is IPhasedArraySingleWedge phasedArrayWedge)
            {
                // The cast selects the general IPhasedArrayWedge overload, not the dual one.
                SetPhasedArrayWedgeSettings(calculatorInput, (IPhasedArrayWedge)phasedArrayWedge);
            }
            else if (wedge is IPhasedArrayDualWedge dualWedge)
            {
                SetPhasedArrayWedgeSettings(calculatorInput, dualWedge);
            }
            else
            {
                throw new ArgumentException("Probe has no wedge");
            }
        }

        /// <summary>
        /// Single-wedge settings use a Standard type with zero roof and squint angles. Velocity and
        /// primary offset depend on the exact, case-sensitive model string. A null Model throws
        /// NullReferenceException on Equals.
        /// </summary>
        private static void SetPhasedArrayWedgeSettings(InputInformations calculatorInput, IPhasedArrayWedge wedge)
        {
            calculatorInput.WedgeInformations.Type = HfocalCalculatorWedgeType.Standard;
            calculatorInput.WedgeInformations.Angle = wedge.Angle;
            calculatorInput.WedgeInformations.SecondaryOffset = wedge.Offset.Secondary;
            calculatorInput.WedgeInformations.HeightOffset = wedge.Offset.Tertiary;
            calculatorInput.WedgeInformations.Length = wedge.Length;
            calculatorInput.WedgeInformations.Width = wedge.Width;
            calculatorInput.WedgeInformations.RoofAngle = 0;
            calculatorInput.WedgeInformations.SquintAngle = 0;

            string wedgeModel = wedge.Model;
            if (wedgeModel.Equals("Contact"))
            {
                calculatorInput.WedgeInformations.PrimaryOffset = 0;
                // Contact uses the material velocity, which must already be set (see
                // SetPhasedArrayCalculatorInput). Its primary offset of 0 is restored on the laws
                // by FixLawInformation.
                calculatorInput.WedgeInformations.Velocity = calculatorInput.MaterialInformations.Velocity;
            }
            else if (wedgeModel.Equals("Unknown"))
            {
                calculatorInput.WedgeInformations.PrimaryOffset = 0;
                // An Unknown model gets this fixed velocity and a primary offset of 0, and
                // FixCalculatorOutput adds the offset back when the single wedge reports
                // IsUnknown.
                calculatorInput.WedgeInformations.Velocity = 2330;
            }
            else
            {
                // Any other model sends the wedge's own length plus primary offset, for example
                // 0.04 + 0.005 = 0.045.
                calculatorInput.WedgeInformations.PrimaryOffset = wedge.Length + wedge.Offset.Primary;
                calculatorInput.WedgeInformations.Velocity = wedge.Velocity;
            }
        }

        /// <summary>
        /// Dual wedges always use type WL. Primary offset is always length plus primary offset,
        /// with no Contact or Unknown special case, and roof and squint angles come from the wedge.
        /// </summary>
        private static void SetPhasedArrayWedgeSettings(InputInformations calculatorInput, IPhasedArrayDualWedge dualWedge)
        {
            calculatorInput.WedgeInformations.Type = HfocalCalculatorWedgeType.WL; //Only WL is supported yet.
            calculatorInput.WedgeInformations.Velocity = dualWedge.Velocity;
            calculatorInput.WedgeInformations.Angle = dualWedge.Angle;
            // Not zeroed here, so FixLawInformation adds an offset only when the probe reports a
            // contact wedge.
            calculatorInput.WedgeInformations.PrimaryOffset = dualWedge.Length + dualWedge.Offset.Primary;
            calculatorInput.WedgeInformations.SecondaryOffset = dualWedge.Offset.Secondary;
            calculatorInput.WedgeInformations.HeightOffset = dualWedge.Offset.Tertiary;
            calculatorInput.WedgeInformations.Length = dualWedge.Length;
            calculatorInput.WedgeInformations.Width = dualWedge.Width;
            calculatorInput.WedgeInformations.RoofAngle = dualWedge.RoofAngle;
            calculatorInput.WedgeInformations.SquintAngle = dualWedge.SquintAngle;
        }

        /// <summary>
        /// Builds one ElementPosition per pulser element. Dlc-odd and DMA-SM probes get a row-major
        /// Number computed from the indices. Other probes keep the element's own Number.
        /// </summary>
        private static void SetPhasedArrayElementSettings(InputInformations calculatorInput, IPhasedArrayProbe probe)
        {
            List<ElementPosition> elementPositions = new List<ElementPosition>();
            // For Array/Dlc odd we are using Rasterizator, but elements are stored in matrix so
            // receiver probe's [i][j] -> emitter probe's [j][i]
            // Array.Sm (dma) we are using Rasterizator as well, but elements are stored in matrix so
            // receiver probe's [i] -> emitter probe's [i/q][q]

            if (probe.IsProbeDlcOdd || probe.IsProbeDmaSm)
            {
                foreach (IPhasedArrayElement pulserElement in probe.Pulser.Elements)
                {
                    // Number = primary + secondary * primary count. For example, with 8 elements
                    // on the primary axis, element (2, 1) gets 2 + 1*8 = 10. The count must
                    // already be stored in ProbeInformations.
                    elementPositions.Add(new ElementPosition
                    {
                        Number = (byte)(pulserElement.PrimaryIndex + pulserElement.SecondaryIndex * calculatorInput.ProbeInformations.ElementQuantityOnPrimaryAxis),
                        PrimaryIndex = (byte)pulserElement.PrimaryIndex,
                        SecondaryIndex = (byte)pulserElement.SecondaryIndex
                    });
                }
            }
            else
            {
                // The probe's own numbering is passed through, cast to byte like the indices.
                foreach (IPhasedArrayElement pulserElement in probe.Pulser.Elements)
                {
                    elementPositions.Add(new ElementPosition
                    {
                        Number = (byte)pulserElement.Number,
                        PrimaryIndex = (byte)pulserElement.PrimaryIndex,
                        SecondaryIndex = (byte)pulserElement.SecondaryIndex
                    });
                }
            }
            // Replaces any element list that was in the record before.
            calculatorInput.ProbeInformations.Elements = elementPositions;
        }

        /// <summary>
        /// Used to get first element for linear variation so it is required get one less element than current
        /// For example if we got firstelement = 4 we must give 3, otherwise beam will be generated
        /// outside of the probe
        /// </summary>
        private static byte GetFirstUsedElement(int firstElement, IPhasedArrayProbe probe)
        {
            // Converts to 0-based. DMA-SM probes then also transpose it: the divisor is the
            // secondary count and the multiplier is the primary count, the reverse of
            // GetRevertedElementIndex. For example, first element 4 with secondary 2 and primary 4
            // gives 3, basek 1, so (3 - 2)*4 + 1 = 5.
            byte convertedFirstElement = (byte)(firstElement - 1);

            if (probe.IsProbeDmaSm)
            {
                int basek = convertedFirstElement / probe.Pulser.SecondaryAxis.ElementQuantity;
                return (byte)((convertedFirstElement - basek * probe.Pulser.SecondaryAxis.ElementQuantity) * probe.Pulser.PrimaryAxis.ElementQuantity + basek);
            }

            return convertedFirstElement;
        }

        /// <summary>
        /// For DMA-SM the aperture is split over the secondary axis. Aperture 16 with a secondary
        /// count of 2 gives 8, and the byte cast drops any fraction. Other probes are capped at the
        /// primary count, so aperture 16 on 8 primary elements gives 8.
        /// </summary>
        private static byte GetElementUsedQuantityPrimaryAxis(ISectorialBeamGenerationParameters sectorialParameters)
        {
            return sectorialParameters.Probe.IsProbeDmaSm
                ? (byte)(sectorialParameters.ElementAperture.Value / (double)sectorialParameters.Probe.Pulser.SecondaryAxis.ElementQuantity)
                : (byte)Math.Min(sectorialParameters.ElementAperture.Value, sectorialParameters.Probe.Pulser.PrimaryAxis.ElementQuantity);
        }

        /// <summary>
        /// Paired with the primary-axis helper above. DMA-SM always uses the whole secondary axis.
        /// Other probes round up the number of primary rows the aperture covers, so aperture 16 on
        /// 8 primary elements gives 2, and aperture 10 gives 2 as well.
        /// </summary>
        private static byte GetElementUsedQuantitySecondaryAxis(ISectorialBeamGenerationParameters sectorialParameters)
        {
            return sectorialParameters.Probe.IsProbeDmaSm
                ? (byte)sectorialParameters.Probe.Pulser.SecondaryAxis.ElementQuantity
                : (byte)Math.Ceiling(sectorialParameters.ElementAperture.Value / (double)sectorialParameters.Probe.Pulser.PrimaryAxis.ElementQuantity);
        }

        /// <summary>
        /// Same rule as the sectorial overload, used by the linear builder.
        /// </summary>
        private static byte GetElementUsedQuantityPrimaryAxis(ILinearBeamGenerationParameters linearParameters)
        {
            return linearParameters.Probe.IsProbeDmaSm
                ? (byte)(linearParameters.ElementAperture.Value / (double)linearParameters.Probe.Pulser.SecondaryAxis.ElementQuantity)
                : (byte)Math.Min(linearParameters.ElementAperture.Value, linearParameters.Probe.Pulser.PrimaryAxis.ElementQuantity);
        }

        /// <summary>
        /// Same rule as the sectorial overload. A DMA-SM probe always uses its full secondary axis,
        /// and other probes use ceil(aperture / primary count).
        /// </summary>
        private static byte GetElementUsedQuantitySecondaryAxis(ILinearBeamGenerationParameters linearParameters)
        {
            return linearParameters.Probe.IsProbeDmaSm
                ? (byte)linearParameters.Probe.Pulser.SecondaryAxis.ElementQuantity
                : (byte)Math.Ceiling(linearParameters.ElementAperture.Value / (double)linearParameters.Probe.Pulser.PrimaryAxis.ElementQuantity);
        }
        #endregion
    }
}
