using System;
using System.Collections.Generic;
using System.Linq;
using LegacyFacadeCLI;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.PhasedArray;
using static LegacyFacadeCLI.LegacyFacadeStructs;
using LawPosition = LegacyFacadeCLI.LegacyFacadeStructs.LawPosition;
using BaseUtil.Net.Math;
using System.Diagnostics.CodeAnalysis;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Interval;

namespace Minoza.BusinessCore.Programming.Online
{
    /// <summary>
    /// Generates a LawInput structure for the legacy ultrasound laws calculator
    /// </summary>
    internal class LegacyLawsBuilder
    {
        /// <summary>
        /// A reference to the legacy facade
        /// </summary>
        private readonly ILegacyFacade _legacyFacade;

        /// <summary>
        /// aScanConfiguration for this group.
        /// </summary>
        private readonly IDataLayerAScanConfiguration _aScanConfiguration;

        /// <summary>
        /// Initializes a new instance of the LegacyLawsBuilder class.
        /// </summary>
        /// <param name="legacyFacade">The instance of the legacy facade (VirtualDeviceSlave).</param>
        /// <param name="aScanConfiguration"></param>
        public LegacyLawsBuilder(ILegacyFacade legacyFacade, IDataLayerAScanConfiguration aScanConfiguration)
        {
            if (legacyFacade == null)
            {
                throw new ArgumentNullException(nameof(legacyFacade));
            }

            if (aScanConfiguration == null)
            {
                throw new ArgumentNullException(nameof(aScanConfiguration));
            }

            _legacyFacade = legacyFacade;
            _aScanConfiguration = aScanConfiguration;
        }

        /// <summary>
        /// Builds the laws output from the common configuration.
        /// </summary>
        /// <param name="lawsConfiguration">lawsConfiguration</param>
        internal LawInput BuildLawInput(LawsConfiguration lawsConfiguration)
        {
            // The laws list must not be empty: the first-law lookup, the wedge conversion and the
            // resolution helpers all index or take the first law and throw on an empty list.
            var groupId = lawsConfiguration.GroupId;

            // Assumption: The first law configuration has the minimum transmission delay
            var firstLaw = lawsConfiguration.Laws.OrderBy(law => law.PrimaryOffset).First();
            // Only the law-level Delay is considered here; the wedge delay is added separately
            // below so the two can be combined into one earliest start.
            double minimumDelayInSeconds = FindMinimumBeamDelayInLaws(lawsConfiguration);

            double wedgeDelayInSeconds = _legacyFacade.GetWedgeDelay(groupId.ProgrammingIndex);

            // One SumGain value is built once and repeated for every law, so all laws in the group
            // get the same automatic flag and rounded gain.
            var sumGain = new SumGain { automatic = _aScanConfiguration.GetSumGainIsAutomatic(groupId, 0), value = (uint)Math.Round(_aScanConfiguration.GetSumGain(groupId, 0)) };

            // Range and start extension percentages are fixed at zero, and the depth mode is
            // always refracted depth, whatever the group configuration holds.
            var input = new LawInput
            {
                elementUsedQuantity = lawsConfiguration.ElementsPerLaw,     // ElementsPerLaw
                firstUsedElement = firstLaw.FirstPulser,                    // FirstPulser
                materialVelocity = lawsConfiguration.MaterialVelocity,      // MaterialVelocity
                pointQuantity = _aScanConfiguration.GetPointsQuantity(groupId),
                probe = ConvertToLegacyProbe(lawsConfiguration.Probe),
                rangeExtensionPercentage = 0,  // RangeExtensionPercentage
                startAngle = GetStartAngle(firstLaw),           // RefractedAngle
                startDepth = firstLaw.FocusingDepth,            // FocusingDepth
                startExtensionPercentage = 0,  // StartExtensionPercentage
                sumGain = Enumerable.Repeat(sumGain, lawsConfiguration.LawCount).ToList(),
                timeRange = RequestedAscanRangeInSeconds(groupId),             // AScanRange
                timeStart = Math.Max(-(minimumDelayInSeconds + wedgeDelayInSeconds), RequestedAscanStartInSeconds(groupId)),
                UTDepthMode = LegacyFacadeEnums.UltrasoundDepthType.RefractedDepth,
                UTMode = _legacyFacade.GetUltrasoundMode(groupId.ProgrammingIndex),
                wave = _legacyFacade.GetWaveType(groupId.ProgrammingIndex),
                wedge = ConvertToLegacyWedge(lawsConfiguration),
            };

            // Convex and concave formations both map to the legacy linear type; any formation not
            // listed here falls through to compound.
            if (lawsConfiguration.FormationType == Minoza.Model.UltrasoundTechnology.FormationType.Linear ||
                lawsConfiguration.FormationType == Minoza.Model.UltrasoundTechnology.FormationType.LinearAtZero)
            {
                // Linear
                input.lawConfig = LegacyFacadeEnums.BeamFormationType.Linear;
                input.linear = ConvertToLegacyLinearInput(lawsConfiguration.Laws);
            }
            else if (lawsConfiguration.FormationType == Minoza.Model.UltrasoundTechnology.FormationType.Sectorial)
            {
                // Sectorial
                input.lawConfig = LegacyFacadeEnums.BeamFormationType.Sectorial;
                input.sectorial = ConvertToLegacySectorialInput(lawsConfiguration.Laws);
            }
            else
            {
                // Compound
                input.lawConfig = LegacyFacadeEnums.BeamFormationType.Compound;
                input.compound = ConvertToLegacyCompoundInput(lawsConfiguration.Laws);
            }

            return input;
        }

        /// <summary>
        /// Returns the requested A-scan range in seconds.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns></returns>
        private double RequestedAscanRangeInSeconds(GroupIdentifier groupId)
        {
            // The requested range is stored in meters and must be converted to seconds because the
            // legacy input takes time values.
            return UnitUtils.Convert(_aScanConfiguration.GetRequestedAScanRange(groupId), UnitType.Meter, UnitType.Second);
        }

        /// <summary>
        /// Returns the requested A-scan start in seconds.
        /// </summary>
        /// <param name="groupId">The group identifier.</param>
        /// <returns></returns>
        private double RequestedAscanStartInSeconds(GroupIdentifier groupId)
        {
            // The earliest start is clamped below by the negated sum of beam and wedge delays. For
            // example, a beam delay of 2e-6 s and a wedge delay of 3e-6 s give a floor of -5e-6 s,
            // so a requested start of -8e-6 s becomes -5e-6 s.
            return UnitUtils.Convert(_aScanConfiguration.GetRequestedAScanStart(groupId), UnitType.Meter, UnitType.Second);
        }

        /// <summary>
        /// Finds the minimum delay in the laws of the group (excluding the wedge delay)
        /// </summary>
        /// <param name="lawsConfiguration"></param>
        /// <returns></returns>
        private static double FindMinimumBeamDelayInLaws(LawsConfiguration lawsConfiguration)
        {
            // With no laws the minimum stays 0, so the start floor then depends only on the wedge
            // delay.
            double min = 0;
            if (lawsConfiguration.Laws.Any())
            {
                min = lawsConfiguration.Laws[0].Delay;
            }

            // Find min
            foreach (var law in lawsConfiguration.Laws)
            {
                double delay = law.Delay;
                if (delay < min)
                {
                    min = delay;
                }
            }

            return min;
        }

        /// <summary>
        /// Calculates the starting refracted angle for a law. IP dependant.
        /// </summary>
        /// <param name="firstLaw">The first law.</param>
        /// <returns>en radiant</returns>
        [SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator", Justification = "intentionally comparing floats as discrete values.")]
        private static double GetStartAngle(LawConfiguration firstLaw)
        {
            // A skew of 180 degrees flips the sign of the start angle, matching
            // GetSignedRefractedAngle; any other skew keeps the angle as is.
            if (!Comparison.AreApproximatelyEqual(180d, firstLaw.BeamSkewAngle))
            {
                return firstLaw.RefractedAngle;
            }

            return -firstLaw.RefractedAngle;
        }

        /// <summary>
        /// Builds the laws output from the laws output from the legacy laws calculator.
        /// </summary>
        /// <param name="laws">The laws.</param>
        /// <param name="pulserElementOffset">The pulser element offset.</param>
        /// <param name="receiverElementOffset">The receiver element offset.</param>
        /// <returns></returns>
        internal List<LawOutput> BuildLawOutputs(IReadOnlyList<LawConfiguration> laws, uint pulserElementOffset, uint receiverElementOffset)
        {
            var lawsOutput = new List<LawOutput>();
            foreach (var law in laws)
            {
                var elementsInfo = new List<Elements>();
                foreach (var element in law.Elements)
                {
                    elementsInfo.Add(new Elements
                    {
                        emitter = new ElementInformation
                        {
                            delay = element.TransmissionDelay,
                            index = element.EmitterNumber + law.FirstPulser + pulserElementOffset,
                            state = element.EmitterState
                        },
                        receiver = new ElementInformation
                        {
                            delay = element.ReceptionDelay,
                            index = element.ReceiverNumber + law.FirstReceiver + receiverElementOffset,
                            state = element.ReceiverState
                        },
                    });
                }

                // The law delay is rounded to a 10 ns step before output.
                const double delayResolution = 1e-8;
                var roundLawDelay = Rounding.RoundToResolutionLikeMXU42(law.Delay, delayResolution);

                lawsOutput.Add(new LawOutput
                {
                    lawDelay = roundLawDelay,
                    lawPos = new LawPosition
                    {
                        focusingDepth = law.FocusingDepth,                 // FocusingDepth
                        rectifiedRefractedAngle = law.RefractedAngle * 10,  // RefractedAngle
                        rectifiedSkewangle = law.BeamSkewAngle * 10,        // SkewAngle
                        primaryOffset = law.PrimaryOffset,                 // PrimaryOffset
                        secondaryOffset = law.SecondaryOffset,              // SecondaryOffset
                    },

                    elementsInformation = elementsInfo
                });
            }

            return lawsOutput;
        }

        /// <summary>
        /// Converter for phased array probe to gather info for legacy calculator
        /// </summary>
        /// <param name="probe">The probe.</param>
        /// <returns></returns>
        private static Probe ConvertToLegacyProbe(IPhasedArrayProbe probe)
        {
            return new Probe
            {
                elementConnectionOffset = 0,
                elementDiameter = probe.Pulser.PrimaryAxis.ElementLength,
                elementGeometry = LegacyFacadeEnums.ProbeElementGeometry.RECTANGLE,
                elementPitch = probe.Pulser.PrimaryAxis.ElementPitch,
                elementQuantity = (uint)probe.Pulser.Elements.Count,
                elementSide1Length = probe.Pulser.PrimaryAxis.ElementLength,
                elementSide2Length = probe.Pulser.SecondaryAxis?.ElementLength ?? 0,
                frequency = probe.Pulser.InspectionFrequency,
                model = new List<string> { probe.Pulser.Model },
                probeType = LegacyFacadeEnums.ProbeType.Array,
                referencePoint = probe.Pulser.PrimaryAxis.ReferencePoint,
            };
        }

        /// <summary>
        /// Converter for phased array probe wedge definition to gather info for legacy calculator
        /// </summary>
        /// <param name="lawsConfiguration">lawsConfiguration</param>
        /// <returns></returns>
        private static Wedge ConvertToLegacyWedge(LawsConfiguration lawsConfiguration)
        {
            // Incident angle and offsets come from the first law in list order, not from the law
            // with the smallest primary offset used in BuildLawInput.
            var law = lawsConfiguration.Laws[0];
            var probe = lawsConfiguration.Probe;

            return new Wedge
            {
                delay = 0,
                // ReSharper disable once AssignNullToNotNullAttribute
                incidentAngle = law.RefractedAngle,
                probeHeightOffset = GetWedgeHeight(probe),
                probeOrientation = probe.Orientation == Minoza.Model.Probe.TransducerOrientation.Normal ? LegacyFacadeEnums.ProbeOrientation.Parallel : LegacyFacadeEnums.ProbeOrientation.Perpendicular,
                probePrimaryOffset = law.PrimaryOffset,
                probeSecondaryOffset = law.SecondaryOffset,
                velocity = GetWedgeVelocity(probe),
                waveType = LegacyFacadeEnums.WaveType.Shear,
                model = new List<string>()
                {
                    "model"
                },
            };
        }

        /// <summary>
        /// Gets the velocity of the wedge used for pitch catch
        /// </summary>
        /// <param name="probe">probe.</param>
        /// <returns>Wedge velocity (0 if there is no wedge)</returns>
        private static double GetWedgeVelocity(IPhasedArrayProbe probe)
        {
            // Without a wedge, velocity and height are sent as 0.
            if (probe.Wedge != null)
            {
                return probe.Wedge.Velocity;
            }

            return 0;
        }

        /// <summary>
        /// Gets the height of the wedge used for pitch catch
        /// </summary>
        /// <param name="probe">probe.</param>
        /// <returns>Wedge height (0 if there is no wedge)</returns>
        private static double GetWedgeHeight(IPhasedArrayProbe probe)
        {
            if (probe.Wedge != null)
            {
                return probe.Wedge.Height;
            }

            return 0;
        }

        /// <summary>
        /// Converts to linear input.
        /// </summary>
        /// <param name="laws">The laws.</param>
        /// <returns></returns>
        private static LinearInput ConvertToLegacyLinearInput(IReadOnlyList<LawConfiguration> laws)
        {
            var legacyInput = new LinearInput
            {
                lastUsedElement = GetLastUsedElement(laws),
                elementResolution = GetElementResolution(laws),
            };

            return legacyInput;
        }

        /// <summary>
        /// Converts to compound input.
        /// </summary>
        /// <param name="laws">The laws.</param>
        /// <returns></returns>
        private static CompoundInput ConvertToLegacyCompoundInput(IReadOnlyList<LawConfiguration> laws)
        {
            var legacyInput = new CompoundInput
            {
                endAngle = GetEndAngle(laws),
                angleResolution = GetAngleResolution(laws),
                lastUsedElement = GetLastUsedElement(laws),
                elementResolution = GetElementResolution(laws),
            };

            return legacyInput;
        }

        /// <summary>
        /// Gets the element resolution.
        /// </summary>
        /// <param name="laws">The laws.</param>
        /// <returns>element count for law</returns>
        [SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator", Justification = "intentionally comparing floats as discrete values.")]
        private static double GetElementResolution(IReadOnlyList<LawConfiguration> laws)
        {
            var law = laws[0];
            // The resolution is the emitter step between the first two elements of the first law.
            // For example, emitters 0, 2, 4 give 2. A single-element law gives 1.
            if (law.ElementCount == 1)
            {
                return 1;
            }

            return law.Elements[1].EmitterNumber - law.Elements[0].EmitterNumber;
        }

        /// <summary>
        /// Gets the biggest element number in all the laws.
        /// </summary>
        /// <param name="laws">The laws.</param>
        /// <returns></returns>
        private static uint GetLastUsedElement(IEnumerable<LawConfiguration> laws)
        {
            uint highest = 0;
            foreach (var law in laws)
            {
                // This indexes the last element by ElementCount, so ElementCount must match the
                // Elements list and be at least one, or the lookup fails.
                var maxUsedElementNumber = law.FirstPulser + law.Elements[law.ElementCount - 1].EmitterNumber;
                highest = Math.Max(highest, maxUsedElementNumber);
            }

            return highest;
        }

        /// <summary>
        /// Gets the angle resolution.
        /// </summary>
        /// <param name="laws">The laws.</param>
        /// <returns>The angle resolution in Degrees. MUST be positive since the skew angle will determine the sign.</returns>
        [SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator", Justification = "intentionally comparing floats as discrete values.")]
        private static double GetAngleResolution(IReadOnlyList<LawConfiguration> laws)
        {
            // A single law has no step to measure, so the resolution defaults to 1.
            if (laws.Count == 1)
            {
                return 1;
            }

            // This assumes that angle sign is the same for all laws and all elements and it only uses the first element in the law
            var angle1 = GetSignedRefractedAngle(laws[0]);
            var angle2 = GetSignedRefractedAngle(laws[1]);
            // The absolute value keeps the step positive because the skew sign already carries the
            // direction. For example, -40 and -41 give 1.
            var resolution = Math.Abs(angle2 - angle1);
            // Two laws at the same angle would give a zero step, so 1 is returned instead.
            if (!Comparison.AreApproximatelyEqual(resolution, 0))
            {
                return resolution;
            }

            return 1;
        }

        /// <summary>
        /// Gets the refracted angle, negated when the skew angle is 180 degrees.
        /// </summary>
        /// <param name="law">The law.</param>
        /// <returns>The signed refracted angle.</returns>
        [SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
        private static double GetSignedRefractedAngle(LawConfiguration law)
        {
            if (Comparison.AreApproximatelyEqual(law.BeamSkewAngle, 180d))
            {
                return -1 * law.RefractedAngle;
            }
            
            return 1 * law.RefractedAngle;
        }

        /// <summary>
        /// Gets the end angle.
        /// </summary>
        /// <param name="laws">The laws.</param>
        /// <returns>The last angle in the laws in Degrees.</returns>
        /// <remarks>This is only supposed to work for compound (orthogonal and skew 0) and sectorial focal laws (skew 180).</remarks>
        private static double GetEndAngle(IReadOnlyList<LawConfiguration> laws)
        {
            // The end angle is the signed refracted angle of the last law, taken in list order.
            return GetSignedRefractedAngle(laws[laws.Count - 1]);
        }

        /// <summary>
        /// Converts to the sectorial input.
        /// </summary>
        /// <param name="laws">The laws.</param>
        /// <returns></returns>
        private static SectorialInput ConvertToLegacySectorialInput(IReadOnlyList<LawConfiguration> laws)
        {
            var legacySectorialInput = new SectorialInput
            {
                angleResolution = GetAngleResolution(laws),    // RefractedResolution
                endAngle = GetEndAngle(laws)
            };

            return legacySectorialInput;
        }
    }
}
