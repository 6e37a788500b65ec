/*
 * Works out which kinds of adjustment are needed to go from one setup to another. It walks both
 * setup trees side by side and adds an AdjustmentType to one shared set for each difference it
 * finds. The public entry point creates the set and passes it down through private GetAdjustments
 * overloads, chosen by argument type, for acquisition rate, specimen, encoding, data area and each
 * device setup. A device setup is compared one of two ways, decided by whether the second setup
 * has any full matrix capture groups: through its conventional and phased array context groups
 * (with their probe assemblies and pulser voltages), or through its full matrix capture groups and
 * settings. Nested items are paired by identifier, by position, or by using an identifier as an
 * index, and floating values go through Comparison.AreApproximatelyEqual with per-field
 * tolerances.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup.Calibration;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.BusinessCore.Setup.FocalLaws;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.Model.Validation;

namespace Minoza.BusinessCore.Setup
{
    /// <summary>
    /// Class providing comparison methods between setups enabling to tell if an adjustment is needed when switching from one setup to another.
    /// </summary>
    public static class SetupAdjustment
    {
        #region Methods
        
        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from setup1 to setup2.
        /// </summary>
        public static HashSet<AdjustmentType> GetAdjustments(BusinessSetup setup1, BusinessSetup setup2)
        {
            // A HashSet is used because several different checks map to the same AdjustmentType,
            // for example Gain and SoftGain both add GroupGain. The caller therefore gets each
            // kind once. When no difference is found the set comes back empty.
            HashSet<AdjustmentType> result = new HashSet<AdjustmentType>();
            // Overload resolution sends BusinessSetup arguments plus an ISet to the private
            // three-parameter overload, which fills this set in place and returns nothing.
            GetAdjustments(setup1, setup2, result);
            return result;
        }

        /// <summary>
        /// Finds a phased array probe assembly in a given technology setup.
        /// </summary>
        internal static PhasedArrayProbeAssemblySetup GetPhasedArrayProbeAssemblySetup(PhasedArrayTechnologySetup setup, uint probeAssemblyIdentifier)
        {
            // Connectors are searched in order, and within each connector its phased array probe
            // assemblies are searched in order. The first assembly whose Identifier matches wins,
            // so if two connectors hold the same identifier the earlier connector's assembly is
            // returned.
            foreach (PhasedArrayConnectorSetup connectorSetup in setup.Connectors)
            {
                foreach (PhasedArrayProbeAssemblySetup probeAssemblySetup in connectorSetup.PhasedArrayProbeAssemblySetups)
                {
                    if (probeAssemblySetup.Identifier == probeAssemblyIdentifier)
                    {
                        return probeAssemblySetup;
                    }
                }
            }

            // A null result reaches the probe assembly comparison, where CancelComparison adds
            // PhasedArrayProbeAssembly if only one side is null and adds nothing if both sides are
            // null.
            return null;
        }

        /// <summary>
        /// Finds a conventional probe assembly in a given technology setup.
        /// </summary>
        internal static ConventionalProbeAssemblySetup GetConventionalProbeAssembly(PhasedArrayTechnologySetup phasedArrayTechnologySetup, ConventionalTechnologySetup conventionalTechnologySetup, uint connectorIdentifier)
        {
            // The conventional technology's own probe assemblies are searched before any
            // connector. A conventional assembly whose Identifier equals connectorIdentifier
            // therefore hides one with the same identifier hosted on a phased array connector.
            foreach (ConventionalProbeAssemblySetup probeAssemblySetup in conventionalTechnologySetup.ProbeAssemblies)
            {
                if (probeAssemblySetup.Identifier == connectorIdentifier)
                {
                    return probeAssemblySetup;
                }
            }
            // This is the fallback: conventional probe assemblies attached to phased array
            // connectors, searched connector by connector in order.
            foreach (PhasedArrayConnectorSetup connectorSetup in phasedArrayTechnologySetup.Connectors)
            {
                foreach (ConventionalProbeAssemblySetup probeAssemblySetup in connectorSetup.ConventionalProbeAssemblySetups)
                {
                    if (probeAssemblySetup.Identifier == connectorIdentifier)
                    {
                        return probeAssemblySetup;
                    }
                }
            }

            // A null here goes into CancelComparison with ConventionalProbe, so an assembly found
            // on only one side counts as a conventional probe adjustment.
            return null;
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from setup1 to setup2.
        /// </summary>
        private static void GetAdjustments(DeviceSetup setup1, DeviceSetup setup2, ISet<AdjustmentType> result)
        {
            // The path is chosen from setup2 alone. With zero full matrix capture groups in
            // setup2, the conventional and phased array context groups are compared. Otherwise
            // only the full matrix capture technology is compared and the context groups are not
            // looked at.
            if (setup2.FullMatrixCaptureTechnology.ContextGroupSetups.Count <= 0)
            {
                // Only setup1's groups drive the loop, so a group that exists only in setup2 is
                // not visited and adds nothing.
                foreach (ContextGroupSetup group in setup1.ContextGroupSetups)
                {
                    // Groups are paired by ID rather than by position, so reordering groups does
                    // not by itself count as a change. When setup2 has no group with that ID,
                    // FirstOrDefault yields null.
                    ContextGroupSetup group2 = setup2.ContextGroupSetups.FirstOrDefault(x => x.ID == group.ID);
                    // Both technology setups of each side are passed along because the group's
                    // probe assembly is located through them by connector identifier.
                    GetAdjustments(group, group2, setup1.PhasedArrayTechnology, setup2.PhasedArrayTechnology, setup1.ConventionalTechnology, setup2.ConventionalTechnology, result);

                    // Connector usage is judged from setup2 only. These voltage checks sit inside
                    // the loop, so they run once per group of setup1 and not at all when setup1
                    // has no groups. The set keeps a single ConnectorPulserVoltage either way.
                    var phasedArrayConnectorUsed = IsPhasedArrayConnectorUsed(setup2);
                    if (phasedArrayConnectorUsed)
                    {
                        // Compares the phased array pulser voltage with a 1e-14 tolerance whenever
                        // setup2 has a group on a phased array connector.
                        GetPulserVoltageAdjustments(setup1.PhasedArrayTechnology, setup2.PhasedArrayTechnology, result);
                    }

                    if (IsConventionalConnectorUsed(setup2))
                    {
                        // Both voltage overloads add the same ConnectorPulserVoltage, so the
                        // result does not tell whether the phased array or the conventional
                        // voltage changed.
                        GetPulserVoltageAdjustments(setup1.ConventionalTechnology, setup2.ConventionalTechnology, result);
                    }
                }
            }
            else
            {
                // On this path the context group, probe assembly and pulser voltage checks above
                // are skipped entirely.
                GetAdjustments(setup1.FullMatrixCaptureTechnology, setup2.FullMatrixCaptureTechnology, result);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from setup1 to setup2.
        /// </summary>
        private static void GetAdjustments(BusinessSetup setup1, BusinessSetup setup2, ISet<AdjustmentType> result)
        {
            // These four comparisons do not depend on each other. Their order has no effect on the
            // resulting set.
            GetAdjustments(setup1.AcquisitionSettingsSetup, setup2.AcquisitionSettingsSetup, result);
            // When the two specimens have different part types, the specimen comparison adds
            // nothing at all. Plate, pipe and bar are compared only when the part types match.
            GetAdjustments(setup1.SpecimenSetup, setup2.SpecimenSetup, result);
            GetAdjustments(setup1.EncodingSetup, setup2.EncodingSetup, result);
            // The inspection type comes from setup1's encoding. It decides whether the data area's
            // index bounds are compared, so a OneLineScan in setup1 suppresses index checks even
            // if setup2 is not a one-line scan.
            GetAdjustments(setup1.DataAreaSetup, setup2.DataAreaSetup, setup1.EncodingSetup.InspectionType, result);

            // The loop bound is setup1's count. Device setups in setup2 beyond that count are
            // never compared.
            for (int i = 0; i < setup1.DeviceSetups.Count; i++)
            {
                var setupDevice1 = setup1.DeviceSetups[i];
                // setup2 is read at the same position i, so device setups are paired by position.
                // This relies on setup2 holding at least as many device setups as setup1.
                var setupDevice2 = setup2.DeviceSetups[i];

                // Resolves to the DeviceSetup overload, which picks the context group path or the
                // full matrix capture path for this pair.
                GetAdjustments(setupDevice1, setupDevice2, result);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from acquisitionSettingsSetup1 to acquisitionSettingsSetup2.
        /// </summary>
        private static void GetAdjustments(AcquisitionSettingsSetup acquisitionSettingsSetup1, AcquisitionSettingsSetup acquisitionSettingsSetup2, ISet<AdjustmentType> result)
        {
            // The acquisition rate is compared with an explicit 1e-14 tolerance, so only a change
            // in rate adds AcquisitionRate.
            if (!Comparison.AreApproximatelyEqual(acquisitionSettingsSetup1.Rate, acquisitionSettingsSetup2.Rate, 1e-14))
            {
                result.Add(AdjustmentType.AcquisitionRate);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from TFM setup1 to TFM setup2.
        /// </summary>
        private static void GetAdjustments(FullMatrixCaptureTechnologySetup setup1, FullMatrixCaptureTechnologySetup setup2, ISet<AdjustmentType> result)
        {
            // Total focusing method context groups are paired by Identifier. group2 is null when
            // setup2 lacks that identifier, and groups present only in setup2 are ignored.
            foreach (var group1 in setup1.ContextGroupSetups)
            {
                var group2 = setup2.ContextGroupSetups.FirstOrDefault(g => g.Identifier == group1.Identifier);
                GetAdjustments(group1, group2, result);
            }

            // Full matrix capture settings are paired by Identifier in the same way, walking only
            // setup1's settings.
            foreach (var settings1 in setup1.SettingsSetups)
            {
                var settings2 = setup2.SettingsSetups.FirstOrDefault(s => s.Identifier == settings1.Identifier);
                GetAdjustments(settings1, settings2, result);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from TFM context group setup1 to TFM context group setup2.
        /// </summary>
        private static void GetAdjustments(TotalFocusingMethodContextGroupSetups setup1, TotalFocusingMethodContextGroupSetups setup2, ISet<AdjustmentType> result)
        {
            //  Tfm Index Offset
            if (!Comparison.AreApproximatelyEqual(setup1.IndexOffset, setup2.IndexOffset))
            {
                // IndexOffset here, and every floating comparison in the total focusing method and
                // full matrix capture overloads, calls AreApproximatelyEqual without a tolerance
                // argument. These use the helper's default instead of the 1e-14 passed in the
                // conventional and phased array overloads.
                result.Add(AdjustmentType.GroupIndexOffset);
            }

            //  Computation Zone
            if (!setup1.ComputationZoneSetup.Equals(setup2.ComputationZoneSetup))
            {
                // The result depends on how the computation zone type implements Equals. Without
                // an override, Equals is reference equality, and two distinct but identical zones
                // would count as a change.
                result.Add(AdjustmentType.TotalFocusingMethodComputationZone);
            }

            // Contexts are paired by using setup1's context Identifier as a list index into
            // setup2, not by matching identifiers. For example, a context with Identifier 2 is
            // compared against setup2.ContextSetups[2] whatever that item's own identifier is.
            foreach (TotalFocusingMethodContextSetup contextSetup in setup1.ContextSetups)
            {
                int index = contextSetup.Identifier;
                // A context whose identifier is at or past setup2's context count is skipped
                // silently. A dropped context therefore adds no adjustment here.
                if (index < setup2.ContextSetups.Count)
                {
                    TotalFocusingMethodContextSetup contextSetup2 = setup2.ContextSetups[index];
                    GetAdjustments(contextSetup, contextSetup2, result);
                }
            }

            //  Pulser
            if (setup1.FirstPulser != setup2.FirstPulser)
            {
                // Pulser and receiver positions and apertures are compared exactly with != rather
                // than with a tolerance.
                result.Add(AdjustmentType.GroupFirstPulser);
            }

            if (setup1.PulserAperture != setup2.PulserAperture)
            {
                result.Add(AdjustmentType.GroupPulserAperture);
            }

            // Receiver
            if (setup1.FirstReceiver != setup2.FirstReceiver)
            {
                result.Add(AdjustmentType.GroupFirstReceiver);
            }

            if (setup1.ReceiverAperture != setup2.ReceiverAperture)
            {
                result.Add(AdjustmentType.GroupReceiverAperture);
            }

            if (setup1.RectificationType != setup2.RectificationType)
            {
                result.Add(AdjustmentType.GroupRectificationType);
            }

            if (!setup1.WaveTypesInTransmission.SequenceEqual(setup2.WaveTypesInTransmission))
            {
                // Transmission and reception wave types both map to GroupWaveType. SequenceEqual
                // is order-sensitive, so the same wave types listed in a different order still
                // count as a change.
                result.Add(AdjustmentType.GroupWaveType);
            }

            if (!setup1.WaveTypesInReception.SequenceEqual(setup2.WaveTypesInReception))
            {
                result.Add(AdjustmentType.GroupWaveType);
            }

            if (setup1.InspectionTechnique != setup2.InspectionTechnique)
            {
                result.Add(AdjustmentType.InspectionTechnique);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.Gain, setup2.Gain))
            {
                // Hardware gain and soft gain below both add GroupGain, so the set does not tell
                // which of the two changed.
                result.Add(AdjustmentType.GroupGain);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.SoftGain, setup2.SoftGain))
            {
                result.Add(AdjustmentType.GroupGain);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.ReferenceAmplitude, setup2.ReferenceAmplitude))
            {
                result.Add(AdjustmentType.GroupReferenceAmplitude);
            }

            if (setup1.IsTcgCalibrated != setup2.IsTcgCalibrated)
            {
                result.Add(AdjustmentType.IsTcgCalibrated);
            }

            // The static object.Equals treats two nulls as equal and one null as different.
            // Otherwise it calls the first value's Equals, so a missing area on either side is
            // reported.
            if (!Equals(setup1.UncalibratedArea, setup2.UncalibratedArea))
            {
                result.Add(AdjustmentType.UncalibratedArea);
            }

            // Gate lists are compared by gate Id through the BoxGateSetup overload below.
            GetAdjustments(setup1.GateSetups, setup2.GateSetups, result);
        }

        /// <summary>
        /// Pairs box gates by Id and reports enabled state, index and depth bounds, and threshold
        /// changes. If either list is null, the method returns before anything is compared. A gate
        /// in setup1 with no Id match in setup2, or a gate only in setup2, adds nothing.
        /// </summary>
        private static void GetAdjustments(IEnumerable<BoxGateSetup> setup1, IEnumerable<BoxGateSetup> setup2, ISet<AdjustmentType> result)
        {

            if (setup1 == null || setup2 == null)
            {
                // A null gate list on either side means no gate adjustment at all, including when
                // only one side has gates.
                return;
            }

            foreach (BoxGateSetup gate1 in setup1)
            {
                // The first gate in setup2 with the same Id is used, so duplicate Ids in setup2
                // beyond the first are never compared.
                BoxGateSetup gate2 = setup2.FirstOrDefault(g => g.Id == gate1.Id);
                if (gate2 != null)
                {
                    if (gate1.Enabled != gate2.Enabled)
                    {
                        result.Add(AdjustmentType.GateEnabled);
                    }

                    // Bounds and threshold are compared only when gate1 is enabled. If gate1 is
                    // disabled and gate2 is enabled, only GateEnabled is reported. This differs
                    // from the GateSetup overload, which compares details when either side is
                    // enabled.
                    if (gate1.Enabled)
                    {
                        if (!Comparison.AreApproximatelyEqual(gate1.IndexStart, gate2.IndexStart))
                        {
                            result.Add(AdjustmentType.GateIndexStart);
                        }
                        // Each bound has its own adjustment kind. A gate moved in both index start
                        // and end yields both GateIndexStart and GateIndexEnd.
                        if (!Comparison.AreApproximatelyEqual(gate1.IndexEnd, gate2.IndexEnd))
                        {
                            result.Add(AdjustmentType.GateIndexEnd);
                        }

                        if (!Comparison.AreApproximatelyEqual(gate1.DepthStart, gate2.DepthStart))
                        {
                            result.Add(AdjustmentType.GateDepthStart);
                        }
                        if (!Comparison.AreApproximatelyEqual(gate1.DepthEnd, gate2.DepthEnd))
                        {
                            result.Add(AdjustmentType.GateDepthEnd);
                        }

                        if (!Comparison.AreApproximatelyEqual(gate1.Threshold, gate2.Threshold))
                        {
                            result.Add(AdjustmentType.GateThreshold);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from TFM context setup1 to TFM context setup2.
        /// </summary>
        private static void GetAdjustments(TotalFocusingMethodContextSetup setup1, TotalFocusingMethodContextSetup setup2, ISet<AdjustmentType> result)
        {
            // All offsets of a total focusing method context use the helper's default tolerance.
            if (!Comparison.AreApproximatelyEqual(setup1.ScanOffset, setup2.ScanOffset))
            {
                result.Add(AdjustmentType.ContextScanOffset);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.IndexOffset, setup2.IndexOffset))
            {
                result.Add(AdjustmentType.ContextIndexOffset);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.DepthOffsetIntervalMin, setup2.DepthOffsetIntervalMin))
            {
                // The minimum and maximum of the depth offset interval both map to
                // ContextDepthOffset, so either end changing gives the same single entry.
                result.Add(AdjustmentType.ContextDepthOffset);
            }
            if (!Comparison.AreApproximatelyEqual(setup1.DepthOffsetIntervalMax, setup2.DepthOffsetIntervalMax))
            {
                result.Add(AdjustmentType.ContextDepthOffset);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.GainOffset, setup2.GainOffset))
            {
                result.Add(AdjustmentType.ContextGainOffset);
            }

            // Static Equals: both curves null counts as unchanged, exactly one null counts as a
            // SizingCurve change, and otherwise the curve's own Equals decides.
            if (!Equals(setup1.SizingCurve, setup2.SizingCurve))
            {
                result.Add(AdjustmentType.SizingCurve);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from FMC settings setup1 to FMC settings setup2.
        /// </summary>
        private static void GetAdjustments(FullMatrixCaptureSettingsSetup setup1, FullMatrixCaptureSettingsSetup setup2, ISet<AdjustmentType> result)
        {
            // Analog gain of the capture settings adds GroupGain, the same kind that group gain
            // and soft gain add elsewhere.
            if (!Comparison.AreApproximatelyEqual(setup1.AnalogGain, setup2.AnalogGain))
            {
                result.Add(AdjustmentType.GroupGain);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.PulseWidth, setup2.PulseWidth))
            {
                result.Add(AdjustmentType.GroupPulseWidth);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.PulserFrequency, setup2.PulserFrequency))
            {
                result.Add(AdjustmentType.GroupPulserFrequency);
            }


            // Pulser and receiver collections are compared element by element in order, so the
            // same elements in a different order add GroupPulsers or GroupReceivers.
            if (!setup1.Pulsers.SequenceEqual(setup2.Pulsers))
            {
                result.Add(AdjustmentType.GroupPulsers);
            }

            if (!setup1.Receivers.SequenceEqual(setup2.Receivers))
            {
                result.Add(AdjustmentType.GroupReceivers);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from phased array probe assembly setup1 to phased array probe assembly setup2.
        /// </summary>
        private static void GetAdjustments(PhasedArrayProbeAssemblySetup setup1, PhasedArrayProbeAssemblySetup setup2, ISet<AdjustmentType> result)
        {
            ////
            // Compare positioning setup
            ////
            if (CancelComparison(setup1, setup2, result, AdjustmentType.PhasedArrayProbeAssembly))
            {
                // When both assemblies are null or are the same instance, nothing is compared.
                // When exactly one is null, PhasedArrayProbeAssembly was already added and the
                // field checks below are skipped, since they would dereference the missing side.
                return;
            }

            ////
            // Compare data setup
            ////
            ProbeAdjustment.GetAdjustments(setup1.Probe, setup2.Probe, result);

            // Element offsets are compared exactly with !=, not with a tolerance.
            if (setup1.PulserElementOffset != setup2.PulserElementOffset)
            {
                result.Add(AdjustmentType.PulserElementOffset);
            }

            if (setup1.ReceiverElementOffset != setup2.ReceiverElementOffset)
            {
                result.Add(AdjustmentType.ReceiverElementOffset);
            }

            // A change in HasReceiver is recorded here. That is why the receiver positioning check
            // below can be limited to assemblies that both have a receiver.
            if (setup1.HasReceiver != setup2.HasReceiver)
            {
                result.Add(AdjustmentType.HasReceiver);
            }

            // Compare pulser positioning setup
            GetAdjustments(setup1.PulserPositioningSetup, setup2.PulserPositioningSetup, result);

            // Receiver positioning is compared only when both sides have a receiver. If one side
            // lacks it, any positioning difference is covered by the HasReceiver adjustment alone.
            if (setup1.HasReceiver && setup2.HasReceiver)
            {
                GetAdjustments(setup1.ReceiverPositioningSetup, setup2.ReceiverPositioningSetup, result);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from conventional probe assembly setup1 to conventional probe assembly setup2.
        /// </summary>
        private static void GetAdjustments(ConventionalProbeAssemblySetup setup1, ConventionalProbeAssemblySetup setup2, ISet<AdjustmentType> result)
        {
            ////
            // Cancel comparison
            ////
            if (CancelComparison(setup1, setup2, result, AdjustmentType.ConventionalProbe))
            {
                // Returns after CancelComparison has handled null or shared assemblies; a
                // one-sided null has already added ConventionalProbe.
                return;
            }

            ////
            // Compare configuration
            ////
            if (setup1.PulserIndex != setup2.PulserIndex)
            {
                // Pulser and receiver indices are compared exactly and map to separate connector
                // adjustment kinds.
                result.Add(AdjustmentType.ConnectorPulserIndex);
            }

            if (setup1.ReceiverIndex != setup2.ReceiverIndex)
            {
                result.Add(AdjustmentType.ConnectorReceiverIndex);
            }

            ////
            // Compare setup
            ////
            // Compare pulser probe setup
            ProbeAdjustment.GetAdjustments(setup1.ProbePulser, setup2.ProbePulser, result);

            // Compare receiver probe setup
            ProbeAdjustment.GetAdjustments(setup1.ProbeReceiver, setup2.ProbeReceiver, result);

            ////
            // Compare positioning setup
            ////

            // Compare pulser positioning setup
            GetAdjustments(setup1.PulserPositioningSetup, setup2.PulserPositioningSetup, result);

            // Compare receiver positioning setup
            GetAdjustments(setup1.ReceiverPositioningSetup, setup2.ReceiverPositioningSetup, result);
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from data setup1 to data setup2.
        /// </summary>
        private static void GetAdjustments(ContextGroupSetup setup1, ContextGroupSetup setup2,
            PhasedArrayTechnologySetup phasedArrayTechnologySetup1, PhasedArrayTechnologySetup phasedArrayTechnologySetup2,
            ConventionalTechnologySetup conventionalTechnologySetup1, ConventionalTechnologySetup conventionalTechnologySetup2,
            ISet<AdjustmentType> result)
        {
            ////
            // General
            ////
            if (!Comparison.AreApproximatelyEqual(setup1.Gain, setup2.Gain, 1e-14))
            {
                // Every floating group value in this overload uses a 1e-14 tolerance. Gain and
                // SoftGain both add GroupGain.
                result.Add(AdjustmentType.GroupGain);
            }
            if (!Comparison.AreApproximatelyEqual(setup1.SoftGain, setup2.SoftGain, 1e-14))
            {
                result.Add(AdjustmentType.GroupGain);
            }

            if (setup1.AScanStart != setup2.AScanStart)
            {
                // AScanStart and ProgrammedAScanStart are compared with != rather than the
                // tolerance helper. Both add GroupAScanStart, so one entry covers either change.
                result.Add(AdjustmentType.GroupAScanStart);
            }
            if (setup1.ProgrammedAScanStart != setup2.ProgrammedAScanStart)
            {
                result.Add(AdjustmentType.GroupAScanStart);
            }
            // The programmed range is also compared exactly with !=.
            if (setup1.ProgrammedAScanRange != setup2.ProgrammedAScanRange)
            {
                result.Add(AdjustmentType.GroupAScanRange);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.WedgeDelay, setup2.WedgeDelay, 1e-14))
            {
                result.Add(AdjustmentType.GroupWedgeDelay);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.PulseWidth, setup2.PulseWidth, 1e-14))
            {
                result.Add(AdjustmentType.GroupPulseWidth);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.RejectionLevel, setup2.RejectionLevel, 1e-14))
            {
                result.Add(AdjustmentType.GroupRejectionLevel);
            }

            // Point quantity, video filter, averaging, transceiver mode and rectification are
            // compared exactly, each with its own adjustment kind.
            if (setup1.AScanPointQuantity != setup2.AScanPointQuantity)
            {
                result.Add(AdjustmentType.GroupAscanPointQuantity);
            }

            if (setup1.IsVideoFilterEnabled != setup2.IsVideoFilterEnabled)
            {
                result.Add(AdjustmentType.GroupVideoFilter);
            }

            if (setup1.AveragingFactor != setup2.AveragingFactor)
            {
                result.Add(AdjustmentType.GroupAveragingFactor);
            }

            if (setup1.TransceiverMode != setup2.TransceiverMode)
            {
                result.Add(AdjustmentType.GroupTransceiverMode);
            }

            if (setup1.RectificationType != setup2.RectificationType)
            {
                result.Add(AdjustmentType.GroupRectificationType);
            }

            // The filter comparison relies on FilterSetup's Equals and adds GroupFilter when it
            // reports a difference.
            GetAdjustments(setup1.Filter, setup2.Filter, result);

            if (!Comparison.AreApproximatelyEqual(setup1.ReferenceAmplitude, setup2.ReferenceAmplitude, 1e-14))
            {
                result.Add(AdjustmentType.GroupReferenceAmplitude);
            }

            ////
            // Context
            ////
            if (setup1.ContextSetups.Count != setup2.ContextSetups.Count)
            {
                // A different context count adds only GroupContextQuantity, and no per-context
                // comparison is done. For example, 3 contexts against 4 yields
                // GroupContextQuantity and no gate or gain offset checks.
                result.Add(AdjustmentType.GroupContextQuantity);
            }
            else
            {
                foreach (ContextSetup context in setup1.ContextSetups)
                {
                    // With equal counts, contexts are paired by ID, not by position. context2 is
                    // null when no context in setup2 has that ID.
                    ContextSetup context2 = setup2.ContextSetups.FirstOrDefault(x => x.ID == context.ID);
                    GetAdjustments(context, context2, result);
                }
            }

            ////
            // Beam formation
            ////
            if (setup1.SectorialBeamSetup != null)
            {
                // The beam formation kind is chosen from setup1 alone, trying sectorial, then
                // linear, then compound. setup2's beam of the same kind is used, and when setup1
                // has none of the three no beam comparison is made.
                GetAdjustments(setup1.SectorialBeamSetup, setup2.SectorialBeamSetup, result);
            }
            else if (setup1.LinearBeamSetup != null)
            {
                GetAdjustments(setup1.LinearBeamSetup, setup2.LinearBeamSetup, result);
            }
            else if (setup1.CompoundBeamSetup != null)
            {
                GetAdjustments(setup1.CompoundBeamSetup, setup2.CompoundBeamSetup, result);
            }

            if (setup1.PulseWidthType != setup2.PulseWidthType)
            {
                result.Add(AdjustmentType.GroupPulseWidthType);
            }

            if (setup1.AScanSynchronization != setup2.AScanSynchronization)
            {
                result.Add(AdjustmentType.AScanSynchronization);
            }

            if (setup1.WaveType != setup2.WaveType)
            {
                result.Add(AdjustmentType.GroupWaveType);
            }

            if (setup1.SizingType != setup2.SizingType)
            {
                result.Add(AdjustmentType.SizingType);
            }

            ////
            // Calibration
            ////
            GetAdjustments(setup1.CalibrationState, setup2.CalibrationState, result);

            ////
            // Compliance
            ////
            GetAdjustments(setup1.ComplianceSetup, setup2.ComplianceSetup, result);

            // The group technology is read from setup1. Each side's probe assembly is looked up in
            // its own technology setups with its own ConnectorIdentifier, so a change of connector
            // shows up as a comparison against a different assembly.
            if (setup1.GroupTechnology == Technology.PhasedArrayUltrasound)
            {
                // For a phased array group, the identifier searched is the connector identifier,
                // matched against probe assembly Identifier values.
                PhasedArrayProbeAssemblySetup phasedArrayProbeAssemblySetup1 = GetPhasedArrayProbeAssemblySetup(phasedArrayTechnologySetup1, setup1.ConnectorIdentifier);
                PhasedArrayProbeAssemblySetup phasedArrayProbeAssemblySetup2 = GetPhasedArrayProbeAssemblySetup(phasedArrayTechnologySetup2, setup2.ConnectorIdentifier);

                GetAdjustments(phasedArrayProbeAssemblySetup1, phasedArrayProbeAssemblySetup2, result);
            }
            else if (setup1.GroupTechnology == Technology.ConventionalUltrasound)
            {
                // The conventional lookup checks the conventional technology first, then phased
                // array connectors, as described in GetConventionalProbeAssembly.
                ConventionalProbeAssemblySetup conventionalProbeAssemblySetup1 = GetConventionalProbeAssembly(phasedArrayTechnologySetup1, conventionalTechnologySetup1, setup1.ConnectorIdentifier);
                ConventionalProbeAssemblySetup conventionalProbeAssemblySetup2 = GetConventionalProbeAssembly(phasedArrayTechnologySetup2, conventionalTechnologySetup2, setup2.ConnectorIdentifier);

                GetAdjustments(conventionalProbeAssemblySetup1, conventionalProbeAssemblySetup2, result);
            }

            var inspectionSchemaTechnique = setup1.InspectionTechnique;
            // Groups with any other technology skip the probe assembly comparison but still reach
            // this inspection technique check.
            if (inspectionSchemaTechnique != setup2.InspectionTechnique)
            {
                result.Add(AdjustmentType.InspectionTechnique);
            }
        }

        /// <summary>
        /// Returns true as soon as any context group uses a phased array connector. Otherwise it
        /// falls back to whether any full matrix capture group exists. Its only caller runs when
        /// setup2 has no such groups, so that fallback is false there.
        /// </summary>
        private static bool IsPhasedArrayConnectorUsed(DeviceSetup setup)
        {
            foreach (ContextGroupSetup contextGroup in setup.ContextGroupSetups)
            {
                if (contextGroup.ConnectorTechnology == Technology.PhasedArrayUltrasound)
                {
                    return true;
                }
            }

            // Any on the full matrix capture groups is true when at least one group exists.
            return setup.FullMatrixCaptureTechnology.ContextGroupSetups.Any();
        }

        /// <summary>
        /// Returns true on the first group using a conventional connector, and false when there are
        /// no groups or none are conventional.
        /// </summary>
        private static bool IsConventionalConnectorUsed(DeviceSetup setup)
        {
            foreach (ContextGroupSetup contextGroup in setup.ContextGroupSetups)
            {
                if (contextGroup.ConnectorTechnology == Technology.ConventionalUltrasound)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Both sides' phased array pulser voltages are compared with a 1e-14 tolerance.
        /// </summary>
        private static void GetPulserVoltageAdjustments(PhasedArrayTechnologySetup setup1, PhasedArrayTechnologySetup setup2, ISet<AdjustmentType> result)
        {
            if (!Comparison.AreApproximatelyEqual(setup1.PulserVoltage, setup2.PulserVoltage, 1e-14))
            {
                result.Add(AdjustmentType.ConnectorPulserVoltage);
            }
        }

        /// <summary>
        /// This overload adds the same ConnectorPulserVoltage as the phased array one, for the
        /// conventional technology's voltage.
        /// </summary>
        private static void GetPulserVoltageAdjustments(ConventionalTechnologySetup setup1, ConventionalTechnologySetup setup2, ISet<AdjustmentType> result)
        {
            if (!Comparison.AreApproximatelyEqual(setup1.PulserVoltage, setup2.PulserVoltage, 1e-14))
            {
                result.Add(AdjustmentType.ConnectorPulserVoltage);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from context setup1 to context setup2.
        /// </summary>
        private static void GetAdjustments(ContextSetup setup1, ContextSetup setup2, ISet<AdjustmentType> result)
        {
            ////
            // Gate
            ////
            if (setup1.GateSetups.Count == setup2.GateSetups.Count)
            {
                // With equal gate counts, gates are paired strictly by position: gate i of setup1
                // against gate i of setup2, with no check on identity.
                for (int i = 0; i < setup1.GateSetups.Count; i++)
                {
                    GateSetup gate1 = setup1.GateSetups[i];
                    GateSetup gate2 = setup2.GateSetups[i];
                    GetAdjustments(gate1, gate2, result);
                }
            }
            else
            {
                // Any difference in gate count adds GatesMissing and skips every per-gate
                // comparison, even if setup2 has more gates than setup1.
                result.Add(AdjustmentType.GatesMissing);
            }

            // BeamDelay uses a 0.01 tolerance, far coarser than the 1e-14 used for the other
            // context values, so small beam delay differences do not add ContextBeamDelay.
            if (!Comparison.AreApproximatelyEqual(setup1.BeamDelay, setup2.BeamDelay, 0.01))
            {
                result.Add(AdjustmentType.ContextBeamDelay);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.GainOffset, setup2.GainOffset, 1e-14))
            {
                result.Add(AdjustmentType.ContextGainOffset);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.SumGain, setup2.SumGain, 1e-14))
            {
                result.Add(AdjustmentType.ContextSumGain);
            }

            // The sum gain mode is an exact comparison, separate from the SumGain value checked
            // just above.
            if (setup1.SumGainMode != setup2.SumGainMode)
            {
                result.Add(AdjustmentType.ContextSumGainMode);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.SkewAngle, setup2.SkewAngle, 1e-14))
            {
                result.Add(AdjustmentType.ContextSkewAngle);
            }

            // Static Equals lets two null sizing curves count as unchanged while one null counts
            // as a change.
            if (!Equals(setup1.SizingCurve, setup2.SizingCurve))
            {
                result.Add(AdjustmentType.SizingCurve);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from data area setup1 to data area setup2.
        /// </summary>
        private static void GetAdjustments(DataAreaSetup setup1, DataAreaSetup setup2, InspectionType inspectionType, ISet<AdjustmentType> result)
        {
            // Only setup2 is checked for null. A missing second data area adds DataAreaMissing and
            // stops before any scan or index bound is read.
            if (setup2 == null)
            {
                result.Add(AdjustmentType.DataAreaMissing);
                return;
            }

            // Scan start, end and resolution each add their own kind, all with a 1e-14 tolerance.
            if (!Comparison.AreApproximatelyEqual(setup1.ScanStart, setup2.ScanStart, 1e-14))
            {
                result.Add(AdjustmentType.DataAreaScanStart);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.ScanEnd, setup2.ScanEnd, 1e-14))
            {
                result.Add(AdjustmentType.DataAreaScanEnd);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.ScanResolution, setup2.ScanResolution, 1e-14))
            {
                result.Add(AdjustmentType.DataAreaScanResolution);
            }

            ////
            // Index only available when the inspection is not manual
            ////
            if (inspectionType != InspectionType.OneLineScan)
            {
                // This is reached only when setup1's inspection type is not OneLineScan.
                // IndexStart uses 1e-14, while IndexEnd below uses a looser 1e-06.
                if (!Comparison.AreApproximatelyEqual(setup1.IndexStart, setup2.IndexStart, 1e-14))
                {
                    result.Add(AdjustmentType.DataAreaIndexStart);
                }

                // The 1e-06 tolerance lets IndexEnd values that differ only in very small amounts
                // pass without adding DataAreaIndexEnd.
                if (!Comparison.AreApproximatelyEqual(setup1.IndexEnd, setup2.IndexEnd, 1e-06))
                {
                    result.Add(AdjustmentType.DataAreaIndexEnd);
                }
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from filter setup1 to filter setup2.
        /// </summary>
        private static void GetAdjustments(FilterSetup setup1, FilterSetup setup2, ISet<AdjustmentType> result)
        {
            // This is an instance call on setup1, so the outcome depends on FilterSetup's Equals
            // implementation.
            if (!setup1.Equals(setup2))
            {
                result.Add(AdjustmentType.GroupFilter);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from gate setup1 to gate setup2.
        /// </summary>
        private static void GetAdjustments(GateSetup setup1, GateSetup setup2, ISet<AdjustmentType> result)
        {
            // A change in enabled state is recorded before deciding whether to look further.
            if (setup1.IsEnabled != setup2.IsEnabled)
            {
                result.Add(AdjustmentType.GateEnabled);
            }

            // When both gates are disabled, their other settings are irrelevant and skipped. If
            // either one is enabled, every detail is compared: a gate switched on with a new start
            // yields both GateEnabled and GateStart.
            if (!setup1.IsEnabled && !setup2.IsEnabled)
            {
                return;
            }

            // Start and Width are compared exactly with !=. Threshold below goes through the 1e-14
            // tolerance helper.
            if (setup1.Start != setup2.Start)
            {
                result.Add(AdjustmentType.GateStart);
            }

            if (setup1.Width != setup2.Width)
            {
                result.Add(AdjustmentType.GateWidth);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.Threshold, setup2.Threshold, 1e-14))
            {
                result.Add(AdjustmentType.GateThreshold);
            }

            if (setup1.EventType != setup2.EventType)
            {
                result.Add(AdjustmentType.GateEventType);
            }

            if (setup1.PeakType != setup2.PeakType)
            {
                result.Add(AdjustmentType.GatePeakType);
            }

            if (setup1.ConfigurationType != setup2.ConfigurationType)
            {
                result.Add(AdjustmentType.GateConfigurationType);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from material setup1 to material setup2.
        /// </summary>
        private static void GetAdjustments(MaterialSetup setup1, MaterialSetup setup2, ISet<AdjustmentType> result)
        {
            // Longitudinal velocity is always present and is compared with a 1e-14 tolerance.
            if (!Comparison.AreApproximatelyEqual(setup1.LongitudinalWaveVelocity, setup2.LongitudinalWaveVelocity, 1e-14))
            {
                result.Add(AdjustmentType.MaterialLongitudinalWaveVelocity);
            }

            // Shear wave velocity is optional. Both missing counts as unchanged. Present on one
            // side only counts as a change, for example null against a set value. When both are
            // present, the values are compared with a 1e-14 tolerance.
            if (setup1.ShearWaveVelocity.HasValue != setup2.ShearWaveVelocity.HasValue ||
                (setup1.ShearWaveVelocity.HasValue && setup2.ShearWaveVelocity.HasValue &&
                 !Comparison.AreApproximatelyEqual(setup1.ShearWaveVelocity.Value, setup2.ShearWaveVelocity.Value, 1e-14)))
            {
                result.Add(AdjustmentType.MaterialShearWaveVelocity);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from encoding setup1 to encoding setup2.
        /// </summary>
        private static void GetAdjustments(EncodingSetup setup1, EncodingSetup setup2, ISet<AdjustmentType> result)
        {
            ////
            // Inspection
            ////
            if (setup1.InspectionType != setup2.InspectionType)
            {
                // A change of inspection type is recorded here. Only setup1's type controls the
                // index comparisons in this method and in the data area overload.
                result.Add(AdjustmentType.InspectionType);
            }

            ////
            // Positions
            ////
            if (!Comparison.AreApproximatelyEqual(setup1.ClickerResetScanPosition, setup2.ClickerResetScanPosition, 1e-14))
            {
                // Clicker reset and acquisition start positions are compared on both axes with a
                // 1e-14 tolerance, each with its own kind.
                result.Add(AdjustmentType.ClickerResetScanPosition);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.ClickerResetIndexPosition, setup2.ClickerResetIndexPosition, 1e-14))
            {
                result.Add(AdjustmentType.ClickerResetIndexPosition);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.AcquisitionStartScanPosition, setup2.AcquisitionStartScanPosition, 1e-14))
            {
                result.Add(AdjustmentType.AcquisitionStartScanPosition);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.AcquisitionStartIndexPosition, setup2.AcquisitionStartIndexPosition, 1e-14))
            {
                result.Add(AdjustmentType.AcquisitionStartIndexPosition);
            }

            ////
            // Encoders
            ////

            // Scan
            InspectionEncoderSetup scanEncoder1 = setup1.InspectionEncoderSetups.FirstOrDefault(e => e.Axis == EncoderAxis.Scan);
            // The first inspection encoder assigned to the scan axis on each side is used; null
            // when a side has none.
            InspectionEncoderSetup scanEncoder2 = setup2.InspectionEncoderSetups.FirstOrDefault(e => e.Axis == EncoderAxis.Scan);

            // Static Equals: two missing scan assignments count as equal, a missing one on either
            // side adds EncoderConfiguration, and otherwise the assignments' own Equals decides.
            if (!Equals(scanEncoder1, scanEncoder2))
            {
                result.Add(AdjustmentType.EncoderConfiguration);
            }

            // Only when both sides have a scan assignment is the referenced encoder looked up by
            // its EncoderIdentifier and compared field by field.
            if ((scanEncoder1 != null) && (scanEncoder2 != null))
            {
                EncoderSetup encoderSetup1 = setup1.EncoderSetups.FirstOrDefault(e => e.Identifier == scanEncoder1.EncoderIdentifier);
                EncoderSetup encoderSetup2 = setup2.EncoderSetups.FirstOrDefault(e => e.Identifier == scanEncoder2.EncoderIdentifier);
                // The scan encoder is compared with compareTolerance false, so a change in its
                // Tolerance alone does not add EncoderConfiguration.
                if (!AreEncoderSetupEquals(encoderSetup1, encoderSetup2, false))
                {
                    result.Add(AdjustmentType.EncoderConfiguration);
                }
            }

            // Index
            if (setup1.InspectionType != InspectionType.OneLineScan)
            {
                // Index encoders are considered only when setup1's inspection type is not
                // OneLineScan.
                InspectionEncoderSetup indexEncoder1 = setup1.InspectionEncoderSetups.FirstOrDefault(e => e.Axis == EncoderAxis.Index);
                InspectionEncoderSetup indexEncoder2 = setup2.InspectionEncoderSetups.FirstOrDefault(e => e.Axis == EncoderAxis.Index);

                if (!Equals(indexEncoder1, indexEncoder2))
                {
                    result.Add(AdjustmentType.EncoderConfiguration);
                }

                if ((indexEncoder1 != null) && (indexEncoder2 != null))
                {
                    EncoderSetup encoderSetup1 = setup1.EncoderSetups.FirstOrDefault(e => e.Identifier == indexEncoder1.EncoderIdentifier);
                    EncoderSetup encoderSetup2 = setup2.EncoderSetups.FirstOrDefault(e => e.Identifier == indexEncoder2.EncoderIdentifier);
                    // The index encoder is compared with compareTolerance true, so its Tolerance
                    // also counts, unlike the scan encoder's.
                    if (!AreEncoderSetupEquals(encoderSetup1, encoderSetup2, true))
                    {
                        result.Add(AdjustmentType.EncoderConfiguration);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false at the first differing field. Two missing encoders count as equal and one
        /// missing counts as different. Resolution and Tolerance use the helper's default
        /// tolerance, and Tolerance is checked only when compareTolerance is true.
        /// </summary>
        private static bool AreEncoderSetupEquals(EncoderSetup setup1, EncoderSetup setup2, bool compareTolerance)
        {
            if (setup1 == null && setup2 == null)
            {
                return true;
            }
            if (setup1 == null || setup2 == null)
            {
                return false;
            }
            if (setup1.Identifier != setup2.Identifier)
            {
                return false;
            }
            if (setup1.EncoderType != setup2.EncoderType)
            {
                return false;
            }
            if (!Comparison.AreApproximatelyEqual(setup1.Resolution, setup2.Resolution))
            {
                return false;
            }
            if (compareTolerance && !Comparison.AreApproximatelyEqual(setup1.Tolerance, setup2.Tolerance))
            {
                return false;
            }
            if (setup1.Polarity != setup2.Polarity)
            {
                return false;
            }
            if (setup1.DirectionMode != setup2.DirectionMode)
            {
                return false;
            }
            if (setup1.ResetOtherEncoderOnCount != setup2.ResetOtherEncoderOnCount)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from positioning setup1 to positioning setup2.
        /// </summary>
        private static void GetAdjustments(ProbePositioningSetup setup1, ProbePositioningSetup setup2, ISet<AdjustmentType> result)
        {
            // The same positioning comparison serves pulser and receiver positioning of both
            // phased array and conventional assemblies.
            if (!Comparison.AreApproximatelyEqual(setup1.ScanOffset, setup2.ScanOffset, 1e-14))
            {
                result.Add(AdjustmentType.ProbeScanOffset);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.IndexOffset, setup2.IndexOffset, 1e-14))
            {
                result.Add(AdjustmentType.ProbeIndexOffset);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.SkewAngle, setup2.SkewAngle, 1e-14))
            {
                result.Add(AdjustmentType.ProbeSkewAngle);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from beam formation setup1 to beam formation setup2.
        /// </summary>
        private static void GetAdjustments(SectorialBeamFormationSetup setup1, SectorialBeamFormationSetup setup2, ISet<AdjustmentType> result)
        {
            // General
            if (!Comparison.AreApproximatelyEqual(setup1.FirstBeamRefractedAngle, setup2.FirstBeamRefractedAngle, 1e-14))
            {
                // Sectorial beam angles and focus depth use a 1e-14 tolerance. The aperture check
                // below covers FirstElement and ElementAperture but no last element.
                result.Add(AdjustmentType.BeamFormationFirstAngle);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.LastBeamRefractedAngle, setup2.LastBeamRefractedAngle, 1e-14))
            {
                result.Add(AdjustmentType.BeamFormationLastAngle);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.BeamRefractedAngleStep, setup2.BeamRefractedAngleStep, 1e-14))
            {
                result.Add(AdjustmentType.BeamFormationAngleStep);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.FocusDepth, setup2.FocusDepth, 1e-14))
            {
                result.Add(AdjustmentType.BeamFormationFocusDepth);
            }

            // Aperture
            if (setup1.FirstElement != setup2.FirstElement)
            {
                // Element indices are compared exactly. FirstElement and ElementAperture are the
                // same kinds the linear and compound overloads add.
                result.Add(AdjustmentType.FirstElement);
            }

            if (setup1.ElementAperture != setup2.ElementAperture)
            {
                result.Add(AdjustmentType.ElementAperture);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from part setup1 to part setup2.
        /// </summary>
        private static void GetAdjustments(SpecimenSetup setup1, SpecimenSetup setup2, ISet<AdjustmentType> result)
        {
            ////
            // General
            ////
            if (setup1.PartType == setup2.PartType)
            {
                // Plate
                GetAdjustments(setup1.Plate, setup2.Plate, result);

                // Pipe
                GetAdjustments(setup1.Pipe, setup2.Pipe, result);

                // Bar
                GetAdjustments(setup1.Bar, setup2.Bar, result);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from compliance setup1 to compliance setup2.
        /// </summary>
        private static void GetAdjustments(ComplianceSetup setup1, ComplianceSetup setup2, ISet<AdjustmentType> result)
        {
            ////
            // Cancel Comparison
            ////
            if (CancelComparison(setup1, setup2, result, AdjustmentType.ComplianceCurve))
            {
                // Returns when CancelComparison has handled null or shared compliance setups; only
                // a one-sided null adds ComplianceCurve.
                return;
            }

            ////
            // Curve family
            ////
            if (setup1.CurveFamily != setup2.CurveFamily)
            {
                result.Add(AdjustmentType.ComplianceCurveFamily);
            }

            ////
            // Curve type
            ////
            if (setup1.CurveType != setup2.CurveType)
            {
                result.Add(AdjustmentType.ComplianceCurveType);
            }

            ////
            // Offsets
            ////
            if (!setup1.Offsets.SequenceEqual(setup2.Offsets))
            {
                // Offsets are compared element by element in order with SequenceEqual, so a
                // reordering also adds ComplianceCurveOffsets.
                result.Add(AdjustmentType.ComplianceCurveOffsets);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from compound beam formation setup1 to compound beam formation setup2.
        /// </summary>
        private static void GetAdjustments(CompoundBeamFormationSetup setup1, CompoundBeamFormationSetup setup2,
            ISet<AdjustmentType> result)
        {
            // Compound beams check the same angles as sectorial beams, plus LastElement, all
            // angles with a 1e-14 tolerance.
            if (!Comparison.AreApproximatelyEqual(setup1.FirstBeamRefractedAngle, setup2.FirstBeamRefractedAngle, 1e-14))
            {
                result.Add(AdjustmentType.BeamFormationFirstAngle);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.LastBeamRefractedAngle, setup2.LastBeamRefractedAngle, 1e-14))
            {
                result.Add(AdjustmentType.BeamFormationLastAngle);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.BeamRefractedAngleStep, setup2.BeamRefractedAngleStep, 1e-14))
            {
                result.Add(AdjustmentType.BeamFormationAngleStep);
            }

            // Aperture
            if (setup1.FirstElement != setup2.FirstElement)
            {
                result.Add(AdjustmentType.FirstElement);
            }

            if (setup1.LastElement != setup2.LastElement)
            {
                result.Add(AdjustmentType.LastElement);
            }

            if (setup1.ElementAperture != setup2.ElementAperture)
            {
                result.Add(AdjustmentType.ElementAperture);
            }

            // Focalization setup
            if (!Comparison.AreApproximatelyEqual(setup1.FocusDepth, setup2.FocusDepth, 1e-14))
            {
                result.Add(AdjustmentType.BeamFormationFocusDepth);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from linear beam formation setup1 to linear beam formation setup2.
        /// </summary>
        private static void GetAdjustments(LinearBeamFormationSetup setup1, LinearBeamFormationSetup setup2, ISet<AdjustmentType> result)
        {
            // General
            if (setup1.FirstElement != setup2.FirstElement)
            {
                // Linear beams compare element range, aperture and step. They use a single
                // refracted angle, which maps to LinearBeamRefractedAngle instead of the
                // first/last angle kinds.
                result.Add(AdjustmentType.FirstElement);
            }

            if (setup1.LastElement != setup2.LastElement)
            {
                result.Add(AdjustmentType.LastElement);
            }

            if (setup1.ElementAperture != setup2.ElementAperture)
            {
                result.Add(AdjustmentType.ElementAperture);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.ElementStep, setup2.ElementStep, 1e-14))
            {
                result.Add(AdjustmentType.ElementStep);
            }

            if (!Comparison.AreApproximatelyEqual(setup1.BeamRefractedAngle, setup2.BeamRefractedAngle, 1e-14))
            {
                result.Add(AdjustmentType.LinearBeamRefractedAngle);
            }

            // Focalization setup
            if (!Comparison.AreApproximatelyEqual(setup1.FocusDepth, setup2.FocusDepth, 1e-14))
            {
                result.Add(AdjustmentType.BeamFormationFocusDepth);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from plate setup1 to plate setup2.
        /// </summary>
        private static void GetAdjustments(PlateSetup setup1, PlateSetup setup2, ISet<AdjustmentType> result)
        {
            ////
            // Is Plate defined
            ////
            if (CancelComparison(setup1, setup2))
            {
                // The two-argument CancelComparison adds nothing. A plate present on only one
                // side, or on neither, is skipped silently, which lets the plate, pipe and bar
                // checks all run and only the shape both setups carry add entries.
                return;
            }

            // Material
            GetAdjustments(setup1.Material, setup2.Material, result);

            // Thickness
            if (!Comparison.AreApproximatelyEqual(setup1.Thickness, setup2.Thickness, 1e-14))
            {
                // Thickness, length and width are compared with a 1e-14 tolerance, each with its
                // own kind.
                result.Add(AdjustmentType.SpecimenPlateThickness);
            }

            // Length
            if (!Comparison.AreApproximatelyEqual(setup1.Length, setup2.Length, 1e-14))
            {
                result.Add(AdjustmentType.SpecimenPlateLength);
            }

            // Width
            if (!Comparison.AreApproximatelyEqual(setup1.Width, setup2.Width, 1e-14))
            {
                result.Add(AdjustmentType.SpecimenPlateWidth);
            }

            // Weld
            if (!Equals(setup1.Weld, setup2.Weld))
            {
                // Static Equals treats two missing welds as unchanged and one missing weld as a
                // SpecimenWeld change.
                result.Add(AdjustmentType.SpecimenWeld);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from pipe setup1 to pipe setup2.
        /// </summary>
        private static void GetAdjustments(PipeSetup setup1, PipeSetup setup2, ISet<AdjustmentType> result)
        {
            ////
            // Is Pipe defined
            ////
            if (CancelComparison(setup1, setup2))
            {
                // Like the plate, a pipe defined on only one side adds nothing here.
                return;
            }

            // Material
            GetAdjustments(setup1.Material, setup2.Material, result);

            // Inner radius
            if (!Comparison.AreApproximatelyEqual(setup1.InnerRadius, setup2.InnerRadius, 1e-14))
            {
                result.Add(AdjustmentType.SpecimenPipeInnerRadius);
            }

            // Outer radius
            if (!Comparison.AreApproximatelyEqual(setup1.OuterRadius, setup2.OuterRadius, 1e-14))
            {
                result.Add(AdjustmentType.SpecimenPipeOuterRadius);
            }

            // Length
            if (!Comparison.AreApproximatelyEqual(setup1.Length, setup2.Length, 1e-14))
            {
                result.Add(AdjustmentType.SpecimenPipeLength);
            }

            // Angular opening
            if (!Comparison.AreApproximatelyEqual(setup1.AngularOpening, setup2.AngularOpening, 1e-14))
            {
                result.Add(AdjustmentType.SpecimenPipeAngularOpening);
            }

            // Scan orientation
            if (setup1.ScanOrientation != setup2.ScanOrientation)
            {
                // Scan orientation is compared exactly with !=.
                result.Add(AdjustmentType.SpecimenPipeScanOrientation);
            }

            // Weld
            if (!Equals(setup1.Weld, setup2.Weld))
            {
                // Pipe and plate weld changes both add SpecimenWeld.
                result.Add(AdjustmentType.SpecimenWeld);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from bar setup1 to bar setup2.
        /// </summary>
        private static void GetAdjustments(BarSetup setup1, BarSetup setup2, ISet<AdjustmentType> result)
        {
            ////
            // Is Bar defined
            ////
            if (CancelComparison(setup1, setup2))
            {
                // A bar defined on only one side also adds nothing.
                return;
            }

            // Material
            GetAdjustments(setup1.Material, setup2.Material, result);

            // Radius
            if (!Comparison.AreApproximatelyEqual(setup1.Radius, setup2.Radius, 1e-14))
            {
                // Radius and length use a 1e-14 tolerance; scan orientation is compared exactly.
                result.Add(AdjustmentType.SpecimenBarRadius);
            }

            // Length
            if (!Comparison.AreApproximatelyEqual(setup1.Length, setup2.Length, 1e-14))
            {
                result.Add(AdjustmentType.SpecimenBarLength);
            }

            // ScanOrientation
            if (setup1.ScanOrientation != setup2.ScanOrientation)
            {
                result.Add(AdjustmentType.SpecimenBarScanOrientation);
            }
        }

        /// <summary>
        /// Retrieves the list of types of adjustments needed when switching from calibration state setup1 to calibration state setup2.
        /// </summary>
        private static void GetAdjustments(CalibrationStateSetup setup1, CalibrationStateSetup setup2, ISet<AdjustmentType> result)
        {
            ////
            // Cancel Comparison
            ////
            if (CancelComparison(setup1, setup2, result, AdjustmentType.CalibrationState))
            {
                // Returns when CancelComparison has handled null or shared calibration states; a
                // one-sided null adds CalibrationState.
                return;
            }

            // Every branch adds the same CalibrationState, so the else-if chain stops at the first
            // differing calibration and the later ones are not evaluated.
            if (!setup1.VelocityCalibration.Equals(setup2.VelocityCalibration))
            {
                result.Add(AdjustmentType.CalibrationState);
            }
            else if (!setup1.WedgeDelayCalibration.Equals(setup2.WedgeDelayCalibration))
            {
                result.Add(AdjustmentType.CalibrationState);
            }
            else if (!setup1.TimeCorrectedGainCalibration.Equals(setup2.TimeCorrectedGainCalibration))
            {
                result.Add(AdjustmentType.CalibrationState);
            }
            else if (!setup1.TofdWedgeDelayCalibration.Equals(setup2.TofdWedgeDelayCalibration))
            {
                result.Add(AdjustmentType.CalibrationState);
            }
            else if (!setup1.DistanceGainSizingSetup.Equals(setup2.DistanceGainSizingSetup))
            {
                result.Add(AdjustmentType.CalibrationState);
            }
            else if (setup1.IsDacCalibrated != setup2.IsDacCalibrated)
            {
                result.Add(AdjustmentType.CalibrationState);
            }
            else if (setup1.DistanceGainSizingSetup.IsCalibrated == false)
            {
                // Sensitivity calibration is compared only when every earlier calibration matched,
                // the DAC flags are equal, and setup1's distance gain sizing is not calibrated. If
                // it is calibrated, a sensitivity difference adds nothing.
                if (!setup1.SensitivityCalibration.Equals(setup2.SensitivityCalibration))
                {
                    result.Add(AdjustmentType.CalibrationState);
                }
            }
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Compares two objects and stops the calling method if one of both object is null.
        /// </summary>
        public static bool CancelComparison(object object1, object object2, ISet<AdjustmentType> result, AdjustmentType adjustmentType)
        {
            // Returns true when the caller must stop. Two nulls mean no change and nothing is
            // added. Exactly one null adds the given kind.
            if (object1 == null && object2 == null)
            {
                return true;
            }
            // The same instance on both sides cannot differ, so the caller skips its field checks
            // without adding anything.
            if (ReferenceEquals(object1, object2))
            {
                return true;
            }
            if (object1 == null || object2 == null)
            {
                // Exactly one side is null here. The given kind is recorded and true is returned
                // so the caller does not dereference the missing side.
                result.Add(adjustmentType);
                return true;
            }
            // false means both objects are present and distinct, and the caller goes on with its
            // field-by-field comparison.
            return false;
        }

        /// <summary>
        /// Compares two objects and stops the calling method if one of both object is null or both are the same instance.
        /// </summary>
        public static bool CancelComparison(object object1, object object2)
        {
            // ReferenceEquals is also true for two nulls, so this single check covers both the
            // shared instance and both-null cases.
            if (ReferenceEquals(object1, object2))
            {
                return true;
            }

            if (object1 == null || object2 == null)
            {
                // Unlike the four-parameter overload, a one-sided null is not recorded. The caller
                // just stops, so the item is treated as having no differences.
                return true;
            }

            return false;
        }
        #endregion
    }
}
