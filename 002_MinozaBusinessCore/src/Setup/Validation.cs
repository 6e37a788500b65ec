/*
 * Checks a business setup against device and software capabilities and collects every problem
 * found as a ValidationType code in one shared HashSet, so each code appears at most once however
 * many items trigger it. The public ValidateSetup throws on a missing encoding setup, then runs
 * the private per-device ValidateSetup for each device setup and finally checks the specimen. Per
 * device, a structural check throws on null parts or bad beam setups before any code is collected;
 * then either the phased-array/conventional group checks or the full-matrix-capture checks run,
 * followed by probe checks on every phased-array connector. Several checks stop at their first
 * finding, because a repeated code adds nothing to the set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;
using Comparison = BaseUtil.Net.Math.Comparison;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.BusinessCore.Setup.FocalLaws;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Minoza.Model.Validation;
using Minoza.Model;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Utils;
using Technology = Minoza.BusinessCore.Setup.Enums.Technology;
using ModelTechnology = Minoza.Model.UltrasoundTechnology.Technology;
using ProbeConfigurationType = Minoza.BusinessCore.Setup.Enums.ProbeConfigurationType;
using MatrixCaptureType = Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.MatrixCaptureType;
using FmcMode = Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.FmcMode;

namespace Minoza.BusinessCore.Setup
{
    /// <summary>
    /// This class allows to validate the setup.
    /// </summary>
    public static class Validation
    {
        /// <summary>
        /// Looks up the phased-array probe assembly on each group's connector and tests the pulser
        /// skew, then the receiver skew, with SkewUtils.IsSkewSupported. A null skew angle is not
        /// tested. Only when no phased-array angle fails does the conventional probe check at the
        /// end run.
        /// </summary>
        internal static void ValidateProbeSkewAngle(DeviceSetup setup, ISet<ValidationType> validationResult)
        {
            foreach (ContextGroupSetup groupSetup in setup.ContextGroupSetups)
            {
                var phasedArrayProbeAssemblySetup = SetupAdjustment.GetPhasedArrayProbeAssemblySetup(setup.PhasedArrayTechnology, groupSetup.ConnectorIdentifier);
                if (phasedArrayProbeAssemblySetup is not null)
                {
                    var pulserSkewAngle = phasedArrayProbeAssemblySetup.PulserPositioningSetup?.SkewAngle;
                    if (pulserSkewAngle is not null && !SkewUtils.IsSkewSupported((double)pulserSkewAngle))
                    {
                        validationResult.Add(ValidationType.UnsupportedProbeSkewAngle);
                        // The return leaves the whole method, not just this group, so the
                        // remaining groups and ValidateConventionalProbeSkewAngle are skipped.
                        // Nothing is lost by this, since any later failure would add the same code
                        // to the set.
                        return;
                    }

                    var receiverSkewAngle = phasedArrayProbeAssemblySetup.ReceiverPositioningSetup?.SkewAngle;
                    if (receiverSkewAngle is not null && !SkewUtils.IsSkewSupported((double)receiverSkewAngle))
                    {
                        validationResult.Add(ValidationType.UnsupportedProbeSkewAngle);
                        return;
                    }
                }
            }

            ValidateConventionalProbeSkewAngle(setup, validationResult);
        }

        #region Methods

        #region List Validation

        /// <summary>
        /// Reports duplicates by comparing the distinct count with the full count. For example, ids
        /// {1, 2, 2} give 2 distinct against 3 in total, so the code is added. An empty list
        /// passes. Values may be any uint and need not be contiguous.
        /// </summary>
        private static void ValidateIdentifiers(IReadOnlyCollection<uint> ids, ValidationType duplicationCode, ISet<ValidationType> result)
        {
            if (ids.Distinct().Count() != ids.Count)
            {
                result.Add(duplicationCode);
            }
        }

        /// <summary>
        /// Requires the indexes to be exactly 0..quantity-1 with each appearing once. For example,
        /// with quantity 3, {0, 2, 2} marks 0 and 2 and then reports the second 2 as a duplicate,
        /// while {0, 1, 3} reports 3 as invalid because 3 &gt;= 3. The callers pass the list's own
        /// count as quantity, so a missing slot can only come from an out-of-range or duplicated
        /// index.
        /// </summary>
        private static void ValidateIndexes(IEnumerable<uint> indexes, int quantity, ValidationType invalidIdCode, ValidationType duplicationCode, ISet<ValidationType> result)
        {
            bool[] indexesFound = new bool[quantity];

            foreach (uint index in indexes)
            {
                if (index >= quantity)
                {
                    result.Add(invalidIdCode);
                }
                else
                {
                    if (indexesFound[index])
                    {
                        result.Add(duplicationCode);
                    }
                    else
                    {
                        indexesFound[index] = true;
                    }
                }
            }
        }

        /// <summary>
        /// True when every item of list1 is found in list2, and true for an empty list1. Duplicates
        /// in either list do not matter. Each lookup is a linear Contains on list2.
        /// </summary>
        private static bool ValidateListContainedInListSameType<T>(IEnumerable<T> list1, ICollection<T> list2)
        {
            return list1.All(list2.Contains);
        }
        #endregion

        #region Group Validation


        /// <summary>
        /// Structural pre-check that throws instead of adding codes, because the later checks
        /// dereference these members without null tests. It enforces that the device has groups of
        /// one kind only (full-matrix-capture or phased-array/conventional), that each group and
        /// context is present, and that each group has exactly one beam setup.
        /// </summary>
        private static void ValidateSetup(DeviceSetup setup)
        {
            if (setup is null || setup.ContextGroupSetups is null || setup.ConventionalTechnology is null ||
                setup.PhasedArrayTechnology is null || setup.FullMatrixCaptureTechnology is null ||
                setup.ConventionalTechnology.ProbeAssemblies is null || setup.PhasedArrayTechnology.Connectors is null)
            {
                throw new ArgumentNullException("Setup contains null element.");
            }

            // For example, one conventional group plus one TFM group throws here, and a device
            // setup with zero of both throws at the next test.
            if (setup.ContextGroupSetups.Count > 0 && setup.FullMatrixCaptureTechnology.ContextGroupSetups.Count > 0)
            {
                throw new InvalidOperationException("If there are TFM setups, then there can be no UT or PA groups in the setup");
            }

            if (setup.ContextGroupSetups.Count == 0 && setup.FullMatrixCaptureTechnology.ContextGroupSetups.Count == 0)
            {
                throw new InvalidOperationException("Setup must have at least one group");
            }

            foreach (ContextGroupSetup group in setup.ContextGroupSetups)
            {
                // The null-conditional also catches a null context, since context?.GateSetups is
                // then null.
                if (group is null || group.ContextSetups.Any(context => context?.GateSetups is null))
                {
                    throw new ArgumentNullException("Setup contains null element.");
                }

                // Five beam setups are counted, so a nullCount of 4 means exactly one is set. Both
                // "none set" (5) and "two or more set" (3 or fewer) throw.
                int nullCount = 0;
                if (group.SectorialBeamSetup is null)
                {
                    nullCount++;
                }

                if (group.LinearBeamSetup is null)
                {
                    nullCount++;
                }

                if (group.CompoundBeamSetup is null)
                {
                    nullCount++;
                }

                if (group.ConventionalBeamSetup is null)
                {
                    nullCount++;
                }

                if (group.CustomBeamSetup is null)
                {
                    nullCount++;
                }

                if (nullCount != 4)
                {
                    throw new ArgumentException("Only one beam parameter setup must not be null.");
                }

                // Together with the one-setup rule, a phased-array group must carry a sectorial,
                // linear, compound or custom beam, and a conventional group must carry the
                // conventional beam.
                if (group.GroupTechnology is Technology.PhasedArrayUltrasound && group.ConventionalBeamSetup is not null)
                {
                    throw new ArgumentException("In phased array, no conventional beam parameters should be in setup.");
                }

                if (group.GroupTechnology is Technology.ConventionalUltrasound && group.ConventionalBeamSetup is null)
                {
                    throw new ArgumentException("In conventional UT, no PA beam parameters should be in setup. There are currently " + (3 - nullCount));
                }
            }
        }

        /// <summary>
        /// Checks the phased-array/conventional group counts. The total is checked first, and only
        /// when it is in range are the per-technology limits and the coupling-check limit tested.
        /// </summary>
        internal static void ValidateGroupQuantity(ISoftwareCapabilities softwareCapabilities, DeviceCapabilities deviceCapabilities, List<ContextGroupSetup> groups, HashSet<ValidationType> result)
        {
            int groupQuantity = groups.Count;

            int couplingCheckQuantity = groups.Count(g => g.BeamFormationType == BeamFormationType.CouplingCheck);

            // A coupling-check maximum of byte.MaxValue makes coupling-check groups free with
            // respect to the total. For example, with 5 groups of which 2 are coupling checks and
            // a maximum of 4, the counted total is 3 and passes.
            if (deviceCapabilities.MaximumCouplingCheckGroupQuantity == byte.MaxValue)
            {
                groupQuantity -= couplingCheckQuantity;
            }

            int linearGroupQuantity = groups.Count(g => g.BeamFormationType == BeamFormationType.Linear);

            // This check is independent of the total range, so it can be reported together with
            // GroupQuantity.
            if (!softwareCapabilities.AllowMultipleLinearAtZeroGroups && linearGroupQuantity > 1)
            {
                result.Add(ValidationType.InvalidLinearAtZeroGroupQuantity);
            }
            if ((groupQuantity < deviceCapabilities.MinimumGroupQuantity) || (groupQuantity > deviceCapabilities.MaximumGroupQuantity))
            {
                result.Add(ValidationType.GroupQuantity);
            } 
            else
            {
                if (groups.Count(g => g.GroupTechnology == Technology.ConventionalUltrasound) > deviceCapabilities.MaximumUtGroupQuantity)
                {
                    // A device allowing zero conventional groups gets the more specific
                    // ConventionalGroupNotSupported instead of a generic quantity error.
                    if (deviceCapabilities.MaximumUtGroupQuantity == 0)
                    {
                        result.Add(ValidationType.ConventionalGroupNotSupported);
                    }
                    else
                    {
                        result.Add(ValidationType.GroupQuantity);
                    }
                }

                if (couplingCheckQuantity > deviceCapabilities.MaximumCouplingCheckGroupQuantity)
                {
                    result.Add(ValidationType.GroupQuantity);
                }

                int paGroupQuantity = groups.Count(g => g.GroupTechnology == Technology.PhasedArrayUltrasound);
                if (paGroupQuantity > deviceCapabilities.MaximumPaGroupQuantity)
                {
                    // Phased-array groups above the limit are accepted when the excess is covered
                    // by coupling-check groups within their own limit. For example, with a PA
                    // maximum of 2, 3 PA groups of which 1 is a coupling check, and a
                    // coupling-check maximum of 1, 3-1=2 is not above 2 and 1 is not above 1, so
                    // nothing is added. couplingCheckQuantity counts coupling-check groups of
                    // every technology.
                    if ((paGroupQuantity - couplingCheckQuantity > deviceCapabilities.MaximumPaGroupQuantity) || (couplingCheckQuantity > deviceCapabilities.MaximumCouplingCheckGroupQuantity))
                    {
                        result.Add(ValidationType.GroupQuantity);
                    }
                }

                if (groups.Count(g => g.GroupTechnology == Technology.FullMatrixCaptureUltrasound) > deviceCapabilities.MaximumTfmGroupQuantity)
                {
                    result.Add(ValidationType.GroupQuantity);
                }
            }
        }

        /// <summary>
        /// TFM overload: a single code covers all three limits, so the total must be within the
        /// minimum and maximum and must not exceed the TFM maximum.
        /// </summary>
        private static void ValidateGroupQuantity(DeviceCapabilities deviceCapabilities, IReadOnlyCollection<TotalFocusingMethodContextGroupSetups> groups, ISet<ValidationType> result)
        {
            int groupQuantity = groups.Count;
            if (groupQuantity < deviceCapabilities.MinimumGroupQuantity || groupQuantity > deviceCapabilities.MaximumGroupQuantity || groupQuantity > deviceCapabilities.MaximumTfmGroupQuantity)
            {
                result.Add(ValidationType.GroupQuantity);
            }
        }

        /// <summary>
        /// The context total across all groups is bounded by MinimumContextQuantity and
        /// PhasedArrayMaximumContextQuantity. Each group is then checked separately. For example,
        /// groups of 2 and 0 contexts give a total of 2, which may pass, but the empty group still
        /// adds GroupWithoutContext.
        /// </summary>
        internal static void ValidateContextQuantity(DeviceCapabilities deviceCapabilities, List<ContextGroupSetup> groups, HashSet<ValidationType> result)
        {
            int contextQuantity = groups.Sum(contextGroup => contextGroup.ContextSetups.Count);
            if (contextQuantity < deviceCapabilities.MinimumContextQuantity || contextQuantity > deviceCapabilities.PhasedArrayMaximumContextQuantity)
            {
                result.Add(ValidationType.ContextQuantity);
            }

            foreach (ContextGroupSetup group in groups)
            {
                if (group.ContextSetups.Count > deviceCapabilities.MaximumContextQuantityPerGroup)
                {
                    result.Add(ValidationType.ContextQuantity);
                }
                else if (group.ContextSetups.Count == 0)
                {
                    result.Add(ValidationType.GroupWithoutContext);
                }
            }
        }
        #endregion
        #region Beam Validation
        /// <summary>
        /// Compound beams only need a step that is a multiple of the device step resolution, within
        /// a tolerance of 1e-6.
        /// </summary>
        internal static void ValidateCompoundBeamFormation(DeviceCapabilities deviceCapabilities, CompoundBeamFormationSetup beamFormationSetup, HashSet<ValidationType> result)
        {
            if (!Comparison.IsDivisibleBy(beamFormationSetup.BeamRefractedAngleStep, deviceCapabilities.RefractedAngleStepResolution, 0.000001))
            {
                result.Add(ValidationType.AngleStep);
            }
        }

        internal static void ValidateCustomBeamFormation(ISoftwareCapabilities softwareCapabilities, HashSet<ValidationType> result)
        {
            if (!softwareCapabilities.AllowCustomLawFormations)
            {
                result.Add(ValidationType.InvalidBeamFormationType);
            }
        }

        /// <summary>
        /// Checks the sector's first and last angles and its step against the device range and
        /// resolutions, with a tolerance of 1e-6 throughout. Several failures map to the same code,
        /// so the set keeps one entry each for AngleResolution and AngleStep.
        /// </summary>
        internal static void ValidateSectorialBeamFormation(DeviceCapabilities deviceCapabilities, SectorialBeamFormationSetup beamFormation, HashSet<ValidationType> result)
        {
            if (Comparison.IsGreaterThan(beamFormation.FirstBeamRefractedAngle, beamFormation.LastBeamRefractedAngle, 0.000001))
            {
                result.Add(ValidationType.StartAngleGreaterThanStopAngle);

                // The following test will require that BeamRefractedAngleStep is positive.
                // Therefore, we interrupt now the method.
                return;
            }

            // Both endpoints must lie within [RefractedAngleMinimum, RefractedAngleMaximum].
            // Either endpoint out of range adds the single AngleOutOfRange code.
            if (Comparison.IsSmallerThan(beamFormation.FirstBeamRefractedAngle, deviceCapabilities.RefractedAngleMinimum, 0.000001) ||
                Comparison.IsGreaterThan(beamFormation.FirstBeamRefractedAngle, deviceCapabilities.RefractedAngleMaximum, 0.000001) ||
                Comparison.IsSmallerThan(beamFormation.LastBeamRefractedAngle, deviceCapabilities.RefractedAngleMinimum, 0.000001) ||
                Comparison.IsGreaterThan(beamFormation.LastBeamRefractedAngle, deviceCapabilities.RefractedAngleMaximum, 0.000001))
            {
                result.Add(ValidationType.AngleOutOfRange);
            }

            if (!Comparison.IsDivisibleBy(beamFormation.FirstBeamRefractedAngle, deviceCapabilities.RefractedAngleResolution, 0.000001))
            {
                result.Add(ValidationType.AngleResolution);
            }

            if (!Comparison.IsDivisibleBy(beamFormation.LastBeamRefractedAngle, deviceCapabilities.RefractedAngleResolution, 0.000001))
            {
                result.Add(ValidationType.AngleResolution);
            }

            if (!Comparison.IsDivisibleBy(beamFormation.BeamRefractedAngleStep, deviceCapabilities.RefractedAngleResolution, 0.000001))
            {
                result.Add(ValidationType.AngleResolution);
            }

            // Step validation done with 'Comparison.IsDivisibleBy' instead of 'IsApproximatelyMultipleOf' because we don't want to hide the value
            // that doesn't respect resolution.
            if (!Comparison.IsDivisibleBy(beamFormation.BeamRefractedAngleStep, deviceCapabilities.RefractedAngleStepResolution, 0.000001))
            {
                result.Add(ValidationType.AngleStep);
            }

            if (Comparison.IsSmallerThan(beamFormation.BeamRefractedAngleStep, deviceCapabilities.RefractedAngleStepMinimum, 0.000001) ||
                Comparison.IsGreaterThan(beamFormation.BeamRefractedAngleStep, deviceCapabilities.RefractedAngleStepMaximum, 0.000001))
            {
                result.Add(ValidationType.AngleStep);
            }

            // The delta is never negative here, because a reversed range returned above.
            var delta = beamFormation.LastBeamRefractedAngle - beamFormation.FirstBeamRefractedAngle;
            // A tolerance of double.Epsilon makes this test "delta is not exactly zero". A
            // single-beam sector (first equals last) therefore skips both step-versus-range
            // checks.
            if (Comparison.AreNotEqual(delta, 0.0, double.Epsilon))
            {
                // The range must be a whole number of steps. For example, 30° to 70° with a 5°
                // step gives 40/5 = 8 and passes, while a 15° step leaves a remainder and adds
                // AngleStep.
                if (!Comparison.IsDivisibleBy(delta, beamFormation.BeamRefractedAngleStep, 0.000001))
                {
                    result.Add(ValidationType.AngleStep);
                }

                if (Comparison.IsGreaterThan(beamFormation.BeamRefractedAngleStep, delta, 0.000001))
                {
                    result.Add(ValidationType.AngleStep);
                }
            }
        }

        /// <summary>
        /// The expected context count is delta/step + 1. For example, 30° to 70° with a 5° step
        /// needs 9 contexts, and a group with 8 gets BeamFormationContextQuantityMismatch. A zero
        /// step returns to avoid dividing by zero, and a reversed range returns because it is
        /// reported by ValidateSectorialBeamFormation.
        /// </summary>
        internal static void ValidateSectorialBeamFormationContextQuantity(SectorialBeamFormationSetup beamFormation, ContextGroupSetup group, HashSet<ValidationType> result)
        {
            if (Comparison.AreApproximatelyEqual(beamFormation.BeamRefractedAngleStep, 0.0))
            {
                return;
            }

            var deltaBetweenFirstAndLastBeams = beamFormation.LastBeamRefractedAngle - beamFormation.FirstBeamRefractedAngle;

            if (deltaBetweenFirstAndLastBeams < 0)
            {
                return;
            }

            if (!Comparison.AreApproximatelyEqual(deltaBetweenFirstAndLastBeams / beamFormation.BeamRefractedAngleStep + 1, group.ContextSetups.Count))
            {
                result.Add(ValidationType.BeamFormationContextQuantityMismatch);
            }
        }

        /// <summary>
        /// Group IDs only need to be unique. Unlike context and gate IDs, they are not required to
        /// run from zero.
        /// </summary>
        internal static void ValidateGroupIds(List<ContextGroupSetup> groups, HashSet<ValidationType> result)
        {
            ValidateIdentifiers(groups.Select(group => group.ID).ToList(), ValidationType.GroupIdDuplication, result);
        }

        /// <summary>
        /// Context IDs inside a group must be exactly 0..n-1 for n contexts, each used once.
        /// </summary>
        internal static void ValidateContextIds(List<ContextSetup> contexts, HashSet<ValidationType> result)
        {
            ValidateIndexes(contexts.Select(Context => Context.ID).ToList(), contexts.Count, ValidationType.InvalidContextId, ValidationType.ContextIdDuplication, result);
        }

        #endregion
        #region Validation of Beam Formation Setup
        /// <summary>
        /// Builds the formation types the device allows for the group's technology. A group of any
        /// other technology leaves the list empty, so its formation type is always reported as
        /// invalid.
        /// </summary>
        internal static void ValidateBeamFormationType(DeviceCapabilities deviceCapabilities, ISoftwareCapabilities softwareCapabilities, ContextGroupSetup contextGroupSetup, HashSet<ValidationType> result)
        {
            LocalObservableList<FormationType> supportedFormationTypes = new LocalObservableList<FormationType>();

            if (contextGroupSetup.GroupTechnology == SetupEnumsConverter.Convert(ModelTechnology.ConventionalUltrasound))
            {
                supportedFormationTypes.AddRange(deviceCapabilities.ConventionalCapabilities.ConventionalUltrasoundBeamFormationTypes);
            }
            else if (contextGroupSetup.GroupTechnology == SetupEnumsConverter.Convert(ModelTechnology.PhasedArrayUltrasound))
            {

                supportedFormationTypes.AddRange(deviceCapabilities.PhasedArrayCapabilities.PhasedArrayBeamFormationTypes);
            }

            // The group's BeamFormationType is converted to the capability FormationType before
            // the lookup.
            if (!supportedFormationTypes.Contains(SetupEnumsConverter.Convert(contextGroupSetup.BeamFormationType)))
            {
                result.Add(ValidationType.InvalidBeamFormationType);
            }
        }

        /// <summary>
        /// The formation-type check always runs. After it, only the rules for the single populated
        /// beam setup are applied. Linear and conventional beams get no extra checks here; the
        /// linear element step is checked by ValidateElementStep.
        /// </summary>
        internal static void ValidateBeamFormation(DeviceCapabilities deviceCapabilities, ISoftwareCapabilities softwareCapabilities, ContextGroupSetup contextGroupSetup, HashSet<ValidationType> result)
        {
            ValidateBeamFormationType(deviceCapabilities, softwareCapabilities, contextGroupSetup, result);

            if (contextGroupSetup.SectorialBeamSetup is not null)
            {
                ValidateSectorialBeamFormation(deviceCapabilities, contextGroupSetup.SectorialBeamSetup, result);
            }
            else if (contextGroupSetup.CompoundBeamSetup is not null)
            {
                ValidateCompoundBeamFormation(deviceCapabilities, contextGroupSetup.CompoundBeamSetup, result);
            }
            else if (contextGroupSetup.CustomBeamSetup is not null)
            {
                ValidateCustomBeamFormation(softwareCapabilities, result);
            }
        }

        /// <summary>
        /// Element quantities are only checked for phased-array groups. Conventional groups pass
        /// through unchanged.
        /// </summary>
        internal static void ValidateElementsQuantity(DeviceCapabilities capabilities, ContextGroupSetup groupSetup, ISet<ValidationType> result)
        {
            if (SetupEnumsConverter.Convert(groupSetup.GroupTechnology) == ModelTechnology.PhasedArrayUltrasound)
            {
                ValidatePhasedArrayElementsQuantity(capabilities, groupSetup, result);
            }
        }

        /// <summary>
        /// Only applies when AScanSynchronization is set and equal to 0. In that case the first
        /// gate of every context must use a Crossing event type. The first failing context adds the
        /// code and stops the loop.
        /// </summary>
        private static void ValidateAscanSynchronization(ContextGroupSetup groupSetup, ISet<ValidationType> result)
        {
            if (groupSetup.AScanSynchronization is null)
                return;

            if (groupSetup.AScanSynchronization != 0)
                return;

            foreach (var contextSetup in groupSetup.ContextSetups)
            {
                if (contextSetup.GateSetups[0].EventType != Enums.GateEventType.Crossing)
                {
                    result.Add(ValidationType.InvalidAscanSynchronization);
                    return;
                }
            }
        }

        private static void ValidateFullMatrixCaptureElementsQuantity(FullMatrixCaptureTechnologyCapabilities capabilities, TotalFocusingMethodContextGroupSetups groupSetup, ISet<ValidationType> result)
        {
            ValidateFullMatrixCapturePulsersQuantity(capabilities, groupSetup, result);
            ValidateFullMatrixCaptureReceiversQuantity(capabilities, groupSetup, result);
        }

        /// <summary>
        /// The interval's upper boundary is cast to int before comparing with the pulser aperture.
        /// </summary>
        private static void ValidateFullMatrixCapturePulsersQuantity(FullMatrixCaptureTechnologyCapabilities capabilities, TotalFocusingMethodContextGroupSetups groupSetup, ISet<ValidationType> result)
        {
            var pulserQuantityMax = (int)capabilities.TotalFocusingMethodCapabilities.PulserQuantityInterval.UpperBoundary;
            if (groupSetup.PulserAperture > pulserQuantityMax)
            {
                result.Add(ValidationType.UnsupportedElementQuantity);
            }
        }

        /// <summary>
        /// Compares ReceiverAperture with the upper boundary of PulserQuantityInterval. The code
        /// added is the same one the pulser check adds, so the set keeps a single entry if both
        /// fail.
        /// </summary>
        private static void ValidateFullMatrixCaptureReceiversQuantity(FullMatrixCaptureTechnologyCapabilities capabilities, TotalFocusingMethodContextGroupSetups groupSetup, ISet<ValidationType> result)
        {
            var pulserQuantityMax = (int)capabilities.TotalFocusingMethodCapabilities.PulserQuantityInterval.UpperBoundary;
            if (groupSetup.ReceiverAperture > pulserQuantityMax)
            {
                result.Add(ValidationType.UnsupportedElementQuantity);
            }
        }

        /// <summary>
        /// First compares the group's aperture with the channel quantity, and only when that passes
        /// compares its last element with the element quantity. At most one code is added. Because
        /// the channel quantity is also the aperture default, a group without an aperture value
        /// passes the first test.
        /// </summary>
        private static void ValidatePhasedArrayElementsQuantity(DeviceCapabilities capabilities, ContextGroupSetup groupSetup, ISet<ValidationType> result)
        {
            var capabilityElementQuantity = GetPhasedArrayElementQuantityCapability(capabilities);
            var lastElementCapability = GetPhasedArrayLastElementCapability(capabilities);
            var setupElementAperture = GetPhasedArraySetupElementAperture(groupSetup, capabilityElementQuantity);
            var setupLastElement = GetPhasedArrayLastElement(groupSetup);
            if (setupElementAperture > capabilityElementQuantity)
            {
                result.Add(ValidationType.UnsupportedElementQuantity);
            }
            else if (setupLastElement > lastElementCapability)
            {
                result.Add(ValidationType.UnsupportedElementQuantity);
            }
        }

        /// <summary>
        /// Reads ElementQuantity from the first entry the connector capability dictionary yields on
        /// enumeration.
        /// </summary>
        private static int GetPhasedArrayLastElementCapability(DeviceCapabilities capabilities)
        {
            return capabilities.PhasedArrayCapabilities.PhasedArrayConnectorCapabilities.First().Value.ElementQuantity;
        }

        /// <summary>
        /// For custom beams, takes the Index of the last emitter output of the group's first
        /// context. Otherwise, returns the first non-null of the sectorial FirstElement, the linear
        /// LastElement and the compound LastElement, falling back to 1.
        /// </summary>
        private static int GetPhasedArrayLastElement(ContextGroupSetup groupSetup)
        {
            if (groupSetup.CustomBeamSetup is not null)
            {
                var lastContext = groupSetup.ContextSetups[0];
                var lastIndex = (lastContext.EmitterElementOutputSetups?.Count ?? 0);
                return (int)lastContext.EmitterElementOutputSetups[lastIndex - 1].Index;
            }
            return groupSetup.SectorialBeamSetup?.FirstElement
                   ?? groupSetup.LinearBeamSetup?.LastElement
                   ?? groupSetup.CompoundBeamSetup?.LastElement
                   ?? 1;
        }

        /// <summary>
        /// For custom beams, the aperture is the inclusive span of the first context's emitter
        /// output indexes. For example, outputs indexed 4 through 19 give 19 - 4 + 1 = 16.
        /// Otherwise, returns the ElementAperture of whichever beam setup is set, or defaultValue
        /// when none is.
        /// </summary>
        private static int GetPhasedArraySetupElementAperture(ContextGroupSetup groupSetup, int defaultValue)
        {
            if (groupSetup.CustomBeamSetup is not null)
            {
                var lastContext = groupSetup.ContextSetups[0];
                var lastIndex = (lastContext.EmitterElementOutputSetups?.Count ?? 0);
                return (int)(lastContext.EmitterElementOutputSetups[lastIndex - 1].Index - lastContext.EmitterElementOutputSetups[0].Index) + 1;
            }
            return groupSetup.SectorialBeamSetup?.ElementAperture
                   ?? groupSetup.LinearBeamSetup?.ElementAperture
                   ?? groupSetup.CompoundBeamSetup?.ElementAperture
                   ?? defaultValue;
        }

        /// <summary>
        /// Indexes the capability dictionary by key 0. The dictionary indexer throws
        /// KeyNotFoundException when no entry has that key.
        /// </summary>
        private static int GetPhasedArrayElementQuantityCapability(DeviceCapabilities capabilities)
        {
            return capabilities.PhasedArrayCapabilities.PhasedArrayConnectorCapabilities[0].ChannelQuantity;
        }
        #endregion

        #region Validation of Lists

        /// <summary>
        /// Each context needs exactly three gates, with IDs 0, 1 and 2. A wrong count returns
        /// early, so ID errors are not reported for that context.
        /// </summary>
        internal static void ValidateGates(List<GateSetup> gates, HashSet<ValidationType> result)
        {
            if (gates.Count != 3)
            {
                result.Add(ValidationType.GateQuantity);
                return;
            }

            ValidateIndexes(gates.Select(Gate => Gate.ID).ToList(), gates.Count, ValidationType.InvalidGateId, ValidationType.GateIdDuplication, result);
        }
        #endregion

        /// <summary>
        /// Gate checks are the only per-context checks; every context is visited and their codes
        /// are merged.
        /// </summary>
        internal static void ValidateContexts(List<ContextSetup> contexts, HashSet<ValidationType> result)
        {
            foreach (ContextSetup context in contexts)
            {
                ValidateGates(context.GateSetups, result);
            }
        }

        /// <summary>
        /// Checks across the whole group list run first, then each group's contexts, beam
        /// formation, element quantities, element step and A-scan synchronization. All of them only
        /// add codes, so their order does not change the result.
        /// </summary>
        internal static void ValidateGroups(ISoftwareCapabilities softwareCapabilities, DeviceCapabilities deviceCapabilities, List<ContextGroupSetup> groups, HashSet<ValidationType> result)
        {
            ValidateGroupIds(groups, result);
            ValidateGroupQuantity(softwareCapabilities, deviceCapabilities, groups, result);
            ValidateContextQuantity(deviceCapabilities, groups, result);

            foreach (ContextGroupSetup group in groups)
            {
                ValidateContextIds(group.ContextSetups, result);
                ValidateContexts(group.ContextSetups, result);
                ValidateBeamFormation(deviceCapabilities, softwareCapabilities, group, result);
                ValidateElementsQuantity(deviceCapabilities, group, result);
                ValidateElementStep(group, result);
                ValidateAscanSynchronization(group, result);
            }
        }

        /// <summary>
        /// Flags a linear element step with a fractional part. For example, 2.5 gives (2.5 - 2) *
        /// 10 = 5 &gt; 0, so UnsupportedElementStep is added, while 3.0 gives 0 and passes.
        /// </summary>
        internal static void ValidateElementStep (ContextGroupSetup groupSetup, HashSet<ValidationType> result)
        {
            if(groupSetup.LinearBeamSetup is LinearBeamFormationSetup linearBeamSetup)
            {
                double elementDeciSteps = linearBeamSetup.ElementStep / 1.0;
                // Test if the result has decimal part
                // Because of a possible imprecision, the result may not be exactly 0.0 but slightly greater or smaller.
                // That's why there is a multiplication by 10.0
                if ((elementDeciSteps - (int)elementDeciSteps) * 10.0 > 0.0)
                {
                    result.Add(ValidationType.UnsupportedElementStep);
                }
            }
        }

        /// <summary>
        /// Group IDs and apertures are always checked. The capture-type and FMC-mode checks run
        /// only when AdjustToDeviceCapabilities is set, which the public ValidateSetup treats as
        /// the non-OmniPC case.
        /// </summary>
        internal static void ValidateTechnology(DeviceCapabilities deviceCapabilities, FullMatrixCaptureTechnologySetup technology, HashSet<ValidationType> result)
        {
            ValidateGroups(deviceCapabilities.FullMatrixCaptureCapabilities, technology.ContextGroupSetups, result);
            if (deviceCapabilities.AdjustToDeviceCapabilities)
            {
                ValidateMatrixCaptureType(deviceCapabilities.FullMatrixCaptureCapabilities, technology, result);
                ValidateFullMatrixCaptureFmcMode(deviceCapabilities.FullMatrixCaptureCapabilities, technology, result);
            }
        }

        /// <summary>
        /// TFM group identifiers are cast to uint for the uniqueness check. The aperture limits are
        /// then checked group by group.
        /// </summary>
        internal static void ValidateGroups(FullMatrixCaptureTechnologyCapabilities deviceCapabilities, List<TotalFocusingMethodContextGroupSetups> groups, HashSet<ValidationType> result)
        {
            ValidateIdentifiers(groups.Select(group => (uint)group.Identifier).ToList(), ValidationType.GroupIdDuplication, result);

            foreach (var group in groups)
            {
                ValidateFullMatrixCaptureElementsQuantity(deviceCapabilities, group, result);
            }
        }

        /// <summary>
        /// Each settings setup's capture type must appear in the device's MatrixCaptureTypes. The
        /// first unsupported one adds HardwareCapabilitiesNotSupported and ends the scan. An empty
        /// SettingsSetups list passes.
        /// </summary>
        private static void ValidateMatrixCaptureType(FullMatrixCaptureTechnologyCapabilities deviceCapabilities, FullMatrixCaptureTechnologySetup technology, ISet<ValidationType> result)
        {
            foreach (FullMatrixCaptureSettingsSetup captureSetupGroup in technology.SettingsSetups)
            {
                bool valid = false;
                foreach (MatrixCaptureType matrixCaptureType in deviceCapabilities.MatrixCaptureTypes)
                {
                    if (SetupEnumsConverter.Convert(captureSetupGroup.MatrixCaptureType) == matrixCaptureType)
                    {
                        valid = true;
                        break;
                    }
                }

                if (!valid)
                {
                    result.Add(ValidationType.HardwareCapabilitiesNotSupported);
                    break;
                }
            }
        }

        /// <summary>
        /// Same scan as ValidateMatrixCaptureType, but for FmcMode against the device's FmcModes,
        /// reporting FmcModeNotSupported once at the first mismatch.
        /// </summary>
        private static void ValidateFullMatrixCaptureFmcMode(FullMatrixCaptureTechnologyCapabilities deviceCapabilities, FullMatrixCaptureTechnologySetup technology, ISet<ValidationType> result)
        {
            foreach (var captureSetupGroup in technology.SettingsSetups)
            {
                bool valid = false;
                foreach (FmcMode fmcMode in deviceCapabilities.FmcModes)
                {
                    if (SetupEnumsConverter.Convert(captureSetupGroup.FmcMode) == fmcMode)
                    {
                        valid = true;
                        break;
                    }
                }

                if (!valid)
                {
                    result.Add(ValidationType.FmcModeNotSupported);
                    break;
                }
            }
        }

        /// <summary>
        /// Visits every phased-array probe assembly on every connector. The per-device
        /// ValidateSetup calls this for both the phasor and the TFM path.
        /// </summary>
        internal static void ValidateTechnology(DeviceCapabilities deviceCapabilities, PhasedArrayTechnologySetup technology, HashSet<ValidationType> result, bool isLoadingData)
        {
            foreach (PhasedArrayConnectorSetup connector in technology.Connectors)
            {
                foreach (PhasedArrayProbeAssemblySetup adapter in connector.PhasedArrayProbeAssemblySetups)
                {
                    ValidateProbeAssembly(deviceCapabilities, adapter, result, isLoadingData);
                }
            }
        }

        /// <summary>
        /// A null specimen, or a part type whose matching geometry (Bar, Pipe or Plate) is null,
        /// adds InvalidSpecimen. Part types other than these three are not checked for geometry.
        /// </summary>
        internal static void ValidateSpecimen(SpecimenSetup specimenSetup, bool isOmniPC, ISet<ValidationType> result)
        {
            if (specimenSetup is null)
            {
                result.Add(ValidationType.InvalidSpecimen);
                return;
            }

            PartType partType = specimenSetup.PartType;

            if ((partType is PartType.Bar && specimenSetup.Bar is null) ||
                (partType is PartType.Pipe && specimenSetup.Pipe is null) ||
                (partType is PartType.Plate && specimenSetup.Plate is null))
            {
                result.Add(ValidationType.InvalidSpecimen);
            }

            // This condition is temporary: should be replaced by capabilities when MXUs capabilities are done.
            if (partType is PartType.Bar && !isOmniPC)
            {
                result.Add(ValidationType.DeprecatedBarSpecimenType);
            }
        }

        /// <summary>
        /// Assemblies without a probe are skipped. Probes are checked with connector identifier 0,
        /// so the capability lookup in ValidateConnectorCapabilities uses key 0.
        /// </summary>
        internal static void ValidateProbeAssembly(DeviceCapabilities deviceCapabilities, PhasedArrayProbeAssemblySetup probeAssembly, HashSet<ValidationType> result, bool isLoadingData)
        {
            if (probeAssembly.Probe is not null)
            {
                ValidateConnectorElementOffset(deviceCapabilities, probeAssembly, result);
                ValidateProbe(deviceCapabilities.PhasedArrayCapabilities.PhasedArrayConnectorCapabilities, probeAssembly.Probe, result, 0);
            }
        }

        /// <summary>
        /// Offsets are zero-based, so offset + 1 is the one-based element position. For example,
        /// with ElementQuantity 64, an offset of 63 passes and 64 adds InvalidElementOffset. Either
        /// the pulser or the receiver offset can trigger the code.
        /// </summary>
        private static void ValidateConnectorElementOffset(DeviceCapabilities deviceCapabilities, PhasedArrayProbeAssemblySetup connector, ISet<ValidationType> result)
        {
            if (connector.PulserElementOffset + 1 > deviceCapabilities.PhasedArrayCapabilities.PhasedArrayConnectorCapabilities[0].ElementQuantity ||
                connector.ReceiverElementOffset + 1 > deviceCapabilities.PhasedArrayCapabilities.PhasedArrayConnectorCapabilities[0].ElementQuantity)
            {
                result.Add(ValidationType.InvalidElementOffset);
            }
        }

        /// <summary>
        /// A missing pulser or a missing wedge (neither Wedge nor DualWedge) stops the checks,
        /// since the later steps read both. Otherwise, the connector capabilities, the pulser
        /// transducer and the wedge offset are checked.
        /// </summary>
        internal static void ValidateProbe(IReadOnlyDictionary<uint, PhasedArrayConnectorCapabilities> phasedArrayConnectorCapabilities,
            PhasedArrayProbeSetup probe, ISet<ValidationType> result, uint connectorIdentifier)
        {
            if (probe.Pulser is null)
            {
                result.Add(ValidationType.ProbeHasNoPulser);
                return;
            }

            if (probe.Wedge is null && probe.DualWedge is null)
            {
                result.Add(ValidationType.ProbeHasNoWedge);
                return;
            }

            ValidateConnectorCapabilities(phasedArrayConnectorCapabilities, probe, result, connectorIdentifier);
            ValidateTransducer(probe.Pulser, result);
            // When both wedges are present, the single Wedge's offset is the one checked.
            ValidateWedgeOffset(probe.Wedge != null ? probe.Wedge.Offset : probe.DualWedge.Offset, result);
        }

        /// <summary>
        /// TryGetValue leaves connectorCapabilities null for an unknown identifier. A missing entry
        /// is only reported for dual probes. For a dual linear array with known capabilities, the
        /// element quantity is also checked, and dual probes must use a configuration type that the
        /// connector supports.
        /// </summary>
        private static void ValidateConnectorCapabilities(IReadOnlyDictionary<uint, PhasedArrayConnectorCapabilities> phasedArrayConnectorCapabilities, PhasedArrayProbeSetup probe, ISet<ValidationType> result, uint connectorIdentifier)
        {
            phasedArrayConnectorCapabilities.TryGetValue(connectorIdentifier, out var connectorCapabilities);

            if (probe.Pulser.ProbeConfigurationType == ProbeConfigurationType.DualLinearArray && connectorCapabilities is not null)
            {
                ValidateElementQuantity(probe, result, connectorCapabilities);
            }

            if (IsDual(probe))
            {
                if (connectorCapabilities is not null)
                {
                    var setupProbeConfigurationType = SetupEnumsConverter.Convert(probe.Pulser.ProbeConfigurationType);
                    if (!connectorCapabilities.SupportedProbeConfigurationTypes.Contains(setupProbeConfigurationType))
                    {
                        result.Add(ValidationType.UnsupportedProbe);
                    }
                }
                else
                {
                    result.Add(ValidationType.ConnectorIdentifierNotFound);
                }
            }
        }

        /// <summary>
        /// Takes the Number of the first element of the pulser and of the receiver and compares the
        /// larger with the connector's ElementQuantity.
        /// </summary>
        private static void ValidateElementQuantity(PhasedArrayProbeSetup probe, ISet<ValidationType> result, PhasedArrayConnectorCapabilities connectorCapabilities)
        {
            var lastElement = Math.Max(probe.Pulser.Elements.First().Number, probe.Receiver.Elements.First().Number);
            if (lastElement > connectorCapabilities.ElementQuantity)
            {
                result.Add(ValidationType.UnsupportedElementQuantity);
            }
        }

        /// <summary>
        /// The three dual configuration types are the only ones treated as dual.
        /// </summary>
        private static bool IsDual(PhasedArrayProbeSetup probe)
        {
            return probe.Pulser.ProbeConfigurationType is ProbeConfigurationType.DualLinearArray or ProbeConfigurationType.DualLinearCorrosion or ProbeConfigurationType.DualMatrixArray;
        }

        internal static void ValidateWedgeOffset(PhasedArrayWedgeOffsetSetup offset, ISet<ValidationType> result)
        {
            if (offset is null)
            {
                result.Add(ValidationType.WedgeHasNoOffset);
            }
        }

        /// <summary>
        /// Stops at the first failure: a missing primary axis, then a null or empty element list,
        /// then any null element.
        /// </summary>
        internal static void ValidateTransducer(PhasedArrayTransducerSetup transducer, ISet<ValidationType> result)
        {
            if (transducer.PrimaryAxis is null)
            {
                result.Add(ValidationType.TransducerNoPrimaryAxis);
                return;
            }

            if (transducer.Elements is null || transducer.Elements.Count == 0)
            {
                result.Add(ValidationType.TransducerInvalidElements);
                return;
            }

            if (transducer.Elements.Any(element => element == null))
            {
                result.Add(ValidationType.TransducerInvalidElements);
                return;
            }
        }

        #region Non contiguous
        /// <summary>
        /// Collects the identifiers of assemblies on phased-array connectors that actually hold a
        /// probe: ProbePulser for conventional assemblies and Probe for phased-array ones. Any
        /// other technology value returns an empty list.
        /// </summary>
        internal static List<uint> GetAllPAConnectorIDsForTechno(PhasedArrayTechnologySetup technoSetup, ModelTechnology techno)
        {
            var connectorIDList = new List<uint>();
            foreach (PhasedArrayConnectorSetup paConnector in technoSetup.Connectors)
            {
                if (techno == ModelTechnology.ConventionalUltrasound)
                {
                    connectorIDList.AddRange(paConnector.ConventionalProbeAssemblySetups.Where(adapterConnector => adapterConnector.ProbePulser is not null).Select(adapterConnector => adapterConnector.Identifier).ToList());
                }
                else if (techno == ModelTechnology.PhasedArrayUltrasound)
                {
                    connectorIDList.AddRange(paConnector.PhasedArrayProbeAssemblySetups.Where(adapterConnector => adapterConnector.Probe is not null).Select(adapterConnector => adapterConnector.Identifier).ToList());
                }
            }
            return connectorIDList;
        }

        /// <summary>
        /// Groups are split by connector technology and group technology, and each set of group
        /// connector IDs must be found among the assemblies that can serve it. Conventional groups
        /// on conventional connectors are matched against all conventional probe assemblies,
        /// without a probe-presence check. The first two failing checks return early, because the
        /// third could only add the same code.
        /// </summary>
        internal static void ValidateGroupConnectorLink(List<ContextGroupSetup> groups, PhasedArrayTechnologySetup paTechno, ConventionalTechnologySetup utTechno, HashSet<ValidationType> result)
        {
            // Check if inside a PA connector group and UT connector group are the same
            var UTConnectorIDGroupList = groups.Where(group => group.ConnectorTechnology is Technology.ConventionalUltrasound && group.GroupTechnology is Technology.ConventionalUltrasound)
                                               .Select(group => group.ConnectorIdentifier).ToList();

            if (UTConnectorIDGroupList.Count > 0)
            {
                if (!ValidateListContainedInListSameType(UTConnectorIDGroupList, utTechno.ProbeAssemblies.Select(connector => connector.Identifier).ToList()))
                {
                    result.Add(ValidationType.GroupConnectorNotSetToConnectorWithProbe);
                    return;
                }
            }

            // Check if inside a PA connector group and also a UT inside PA connector groups are in the same list
            var UTConnectorIDGroupInPAList = groups.Where(group => group.ConnectorTechnology is Technology.PhasedArrayUltrasound && group.GroupTechnology is Technology.ConventionalUltrasound)
                                               .Select(group => group.ConnectorIdentifier).ToList();

            if (UTConnectorIDGroupInPAList.Count > 0)
            {
                if (!ValidateListContainedInListSameType(UTConnectorIDGroupInPAList, GetAllPAConnectorIDsForTechno(paTechno, ModelTechnology.ConventionalUltrasound)))
                {
                    result.Add(ValidationType.GroupConnectorNotSetToConnectorWithProbe);
                    return;
                }
            }

            // Check if inside a PA connector group and also a PA inside PA connector groups are in the same list
            var PAConnectorIDGroupInPAList = groups.Where(group => group.ConnectorTechnology is Technology.PhasedArrayUltrasound && group.GroupTechnology is Technology.PhasedArrayUltrasound)
                                               .Select(group => group.ConnectorIdentifier).ToList();
            if (PAConnectorIDGroupInPAList.Count > 0)
            {
                List<uint> paProbeConnectorIDList = GetAllPAConnectorIDsForTechno(paTechno, ModelTechnology.PhasedArrayUltrasound);
                if (!ValidateListContainedInListSameType(PAConnectorIDGroupInPAList, paProbeConnectorIDList))
                {
                    result.Add(ValidationType.GroupConnectorNotSetToConnectorWithProbe);
                }
            }
        }
        #endregion

        /// <summary>
        /// Validates the setup.
        /// </summary>
        /// <param name="setup">The setup to validate.</param>
        /// <returns>The result of the validation containing zero or more <see cref="ValidationType"/> instances.
        /// No results means that the setup is valid. Null instances in this list indicate that an unexpected validation problem occured on the Setup.</returns>
        public static HashSet<ValidationType> ValidateSetup(ISoftwareCapabilities softwareCapabilities, DeviceCapabilities deviceCapabilities, BusinessSetup setup, bool isLoadingData)
        {
            // Returned empty when the setup is valid. Every device setup and the specimen add to
            // this one set.
            var result = new HashSet<ValidationType>();

            if (setup is null || setup.EncodingSetup is null || setup.EncodingSetup.EncoderSetups is null || setup.EncodingSetup.InspectionEncoderSetups is null)
            {
                throw new ArgumentNullException("Setup contains null element.");
            }

            // A device that does not adjust to its capabilities is treated as OmniPC for the
            // specimen check.
            bool isOmniPC = !deviceCapabilities.AdjustToDeviceCapabilities;

            // ValidateSetup(setup) inside each call throws on structural problems, so one invalid
            // device setup ends the whole validation with an exception and no result set is
            // returned.
            foreach (DeviceSetup deviceSetup in setup.DeviceSetups)
            {
                ValidateSetup(softwareCapabilities, deviceCapabilities, deviceSetup, isLoadingData, result);
            }
            ValidateSpecimen(setup.SpecimenSetup, isOmniPC, result);

            return result;
        }


        /// <summary>
        /// Reads the TFM group count before the structural check; ValidateSetup(setup) has already
        /// ensured that the two kinds of group are not mixed. The phasor path runs the group,
        /// connector-link, wedge, skew and non-contiguous checks. The TFM path checks group
        /// quantity and the TFM technology.
        /// </summary>
        private static void ValidateSetup(ISoftwareCapabilities softwareCapabilities, DeviceCapabilities deviceCapabilities, DeviceSetup setup, bool isLoadingData, HashSet<ValidationType> validationResult)
        {
            bool isPhasorOnly = setup.FullMatrixCaptureTechnology.ContextGroupSetups.Count is 0;

            ValidateSetup(setup);
            ValidatePitchCatchSetupIfExisting(setup, validationResult);
            ValidateConnectorIdUniqueness(setup, validationResult);

            if (isPhasorOnly)
            {
                ValidateGroups(softwareCapabilities, deviceCapabilities, setup.ContextGroupSetups, validationResult);
                ValidateGroupConnectorLink(setup.ContextGroupSetups, setup.PhasedArrayTechnology, setup.ConventionalTechnology, validationResult);
                // The coupling-check test on the secondary axis is skipped when the debug option
                // that makes the coupling-check aperture editable is on.
                if (!DebugOptions.Editable_DMA_SM_Aperture_CouplingCheck)
                {
                    ValidateCouplingCheckWithMultiElementSecondDimension(setup.ContextGroupSetups, setup.PhasedArrayTechnology, validationResult);
                }
                ValidateWedgeAngleForLinearAtZeroFormation(setup, validationResult);
                ValidateProbeSkewAngle(setup, validationResult);
                ValidateNonContiguousProbe(deviceCapabilities, setup, validationResult);
            }
            else
            {
                ValidateGroupQuantity(deviceCapabilities, setup.FullMatrixCaptureTechnology.ContextGroupSetups, validationResult);
                ValidateTechnology(deviceCapabilities, setup.FullMatrixCaptureTechnology, validationResult);
            }

            ValidateTechnology(deviceCapabilities, setup.PhasedArrayTechnology, validationResult, isLoadingData);
        }

        /// <summary>
        /// Applies to conventional groups in pitch-catch mode with a non-standard inspection
        /// technique. The assembly is looked up on the conventional probe assemblies first, then on
        /// phased-array connectors. For non-dual-element probes, the ProbePulser and ProbeReceiver
        /// must have equal Pulser and Wedge values, compared with Equals; otherwise
        /// InvalidPitchCatchConfiguration is added.
        /// </summary>
        private static void ValidatePitchCatchSetupIfExisting(DeviceSetup setup, ISet<ValidationType> validationResult)
        {
            foreach (ContextGroupSetup contextGroupSetup in setup.ContextGroupSetups)
            {
                if(contextGroupSetup.TransceiverMode == Minoza.BusinessCore.Setup.Enums.TransceiverMode.PitchCatch &&
                    contextGroupSetup.InspectionTechnique != InspectionTechnique.Standard && 
                    contextGroupSetup.GroupTechnology == Technology.ConventionalUltrasound)
                {
                    var utSetup = setup.ConventionalTechnology.ProbeAssemblies.FirstOrDefault(connector => connector.Identifier == contextGroupSetup.ConnectorIdentifier)
                        ?? GetUtOnPaConnector(contextGroupSetup.ConnectorIdentifier, setup);
                    if(utSetup is not null && utSetup.ProbePulser.ProbeConfigurationType != ProbeConfigurationType.DualElement)
                    {
                        bool isSame = utSetup.ProbePulser.Pulser.Equals(utSetup.ProbeReceiver.Pulser);
                        isSame = isSame && utSetup.ProbePulser.Wedge.Equals(utSetup.ProbeReceiver.Wedge);
                        if(!isSame)
                        {
                            validationResult.Add(ValidationType.InvalidPitchCatchConfiguration);
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first conventional assembly with that identifier across all phased-array
        /// connectors, or null when none matches.
        /// </summary>
        private static ConventionalProbeAssemblySetup GetUtOnPaConnector(uint connectorIdentifier, DeviceSetup setup)
        {
            ConventionalProbeAssemblySetup conventionalProbeAssemblySetup = null;
            foreach (PhasedArrayConnectorSetup paConnector in setup.PhasedArrayTechnology.Connectors)
            {
                conventionalProbeAssemblySetup = paConnector.ConventionalProbeAssemblySetups.FirstOrDefault(adapter => adapter.Identifier == connectorIdentifier);
                if (conventionalProbeAssemblySetup is not null)
                {
                    break;
                }
            }
            return conventionalProbeAssemblySetup;
        }

        /// <summary>
        /// A coupling-check group whose phased-array probe pulser has more than one element along
        /// the secondary axis adds UnsupportedCouplingCheckFormation. Groups on connectors without
        /// a phased-array assembly are skipped.
        /// </summary>
        private static void ValidateCouplingCheckWithMultiElementSecondDimension(List<ContextGroupSetup> contextGroupSetups, PhasedArrayTechnologySetup phasedArrayTechnologySetup, ISet<ValidationType> validationResult)
        {
            foreach (var groupSetup in contextGroupSetups)
            {
                PhasedArrayProbeAssemblySetup phasedArrayProbeAssemblySetup = SetupAdjustment.GetPhasedArrayProbeAssemblySetup(phasedArrayTechnologySetup, groupSetup.ConnectorIdentifier);
                if (phasedArrayProbeAssemblySetup is not null)
                {
                    var probeSetup = phasedArrayProbeAssemblySetup.Probe;
                    if (groupSetup.BeamFormationType is BeamFormationType.CouplingCheck && probeSetup.Pulser.SecondaryAxis.ElementQuantity > 1)
                    {
                        validationResult.Add(ValidationType.UnsupportedCouplingCheckFormation);
                    }
                }
            }
        }

        /// <summary>
        /// A linear (at-zero) group on a wedge with a positive angle is reported once, and the scan
        /// stops. A null wedge makes the lifted comparison with 0 false, so it never triggers the
        /// code.
        /// </summary>
        internal static void ValidateWedgeAngleForLinearAtZeroFormation(DeviceSetup setup, HashSet<ValidationType> validationResult)
        {
            foreach (ContextGroupSetup group in setup.ContextGroupSetups)
            {
                if (group.BeamFormationType == BeamFormationType.Linear)
                {
                    var phasedArrayProbeAssemblySetup = SetupAdjustment.GetPhasedArrayProbeAssemblySetup(setup.PhasedArrayTechnology, group.ConnectorIdentifier);
                    if (phasedArrayProbeAssemblySetup is not null)
                    {
                        if (phasedArrayProbeAssemblySetup.Probe?.Wedge?.Angle > 0 || phasedArrayProbeAssemblySetup.Probe?.DualWedge?.Angle > 0)
                        {
                            validationResult.Add(ValidationType.AngleWedgeWithLinearAtZeroFormation);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the pulser or receiver elements have a gap in their numbering, the group's aperture
        /// is limited to half the channel quantity. For example, with 64 channels the limit is 32,
        /// so an aperture of 40 adds UnsupportedElementQuantity. The halved value is also the
        /// aperture default, so beams without an aperture pass.
        /// </summary>
        internal static void ValidateNonContiguousProbe(DeviceCapabilities capabilities, DeviceSetup setup, HashSet<ValidationType> result)
        {
            foreach (ContextGroupSetup group in setup.ContextGroupSetups)
            {
                var phasedArrayProbeAssemblySetup = SetupAdjustment.GetPhasedArrayProbeAssemblySetup(setup.PhasedArrayTechnology, group.ConnectorIdentifier);
                if (phasedArrayProbeAssemblySetup is not null)
                {
                    if (!AreElementsNonContiguous(phasedArrayProbeAssemblySetup.Probe?.Pulser.Elements) &&
                        !AreElementsNonContiguous(phasedArrayProbeAssemblySetup.Probe?.Receiver.Elements))
                    {
                        continue;
                    }

                    var capabilityElementQuantity = GetPhasedArrayElementQuantityCapability(capabilities)/2;
                    var setupElementAperture = GetPhasedArraySetupElementAperture(group, capabilityElementQuantity);
                    if (setupElementAperture > capabilityElementQuantity)
                    {
                        result.Add(ValidationType.UnsupportedElementQuantity);
                    }
                }
            }
        }

        /// <summary>
        /// Compares each element's Number with the previous one in enumeration order; any step
        /// other than +1 counts as a gap. For example, 1, 2, 3, 5 returns true, and so does a
        /// descending 3, 2. Empty and single-element collections return false.
        /// </summary>
        private static bool AreElementsNonContiguous(IReadOnlyCollection<PhasedArrayElementSetup> elements)
        {
            PhasedArrayElementSetup lastElement = null;
            foreach (PhasedArrayElementSetup element in elements)
            {
                if (lastElement is not null && element.Number - lastElement.Number != 1)
                {
                    return true;
                }
                lastElement = element;
            }
            return false;
        }

        /// <summary>
        /// Phased-array connectors, their conventional and phased-array assemblies, and the
        /// standalone conventional assemblies all share one identifier space. For example,
        /// connector 1 plus any assembly with identifier 1 adds ConnectorIdentifierDuplication.
        /// </summary>
        internal static void ValidateConnectorIdUniqueness(DeviceSetup setup, HashSet<ValidationType> validationResult)
        {
            List<uint> deviceSetupIDs = setup.PhasedArrayTechnology.Connectors.ConvertAll(connector => connector.Identifier);
            foreach (PhasedArrayConnectorSetup connector in setup.PhasedArrayTechnology.Connectors)
            {
                deviceSetupIDs.AddRange(connector.ConventionalProbeAssemblySetups.ConvertAll(connector => connector.Identifier));
                deviceSetupIDs.AddRange(connector.PhasedArrayProbeAssemblySetups.ConvertAll(connector => connector.Identifier));
            }
            deviceSetupIDs.AddRange(setup.ConventionalTechnology.ProbeAssemblies.ConvertAll(connector => connector.Identifier));

            HashSet<uint> hashSetups = new HashSet<uint>(deviceSetupIDs);
            if (deviceSetupIDs.Count != hashSetups.Count)
            {
                validationResult.Add(ValidationType.ConnectorIdentifierDuplication);
            }
        }

        /// <summary>
        /// Same skew test as ValidateProbeSkewAngle, but for the conventional assembly that
        /// SetupAdjustment.GetConventionalProbeAssembly finds for each group's connector. The first
        /// unsupported pulser or receiver angle adds the code and ends the scan.
        /// </summary>
        private static void ValidateConventionalProbeSkewAngle(DeviceSetup setup, ISet<ValidationType> validationResult)
        {
            foreach (ContextGroupSetup groupSetup in setup.ContextGroupSetups)
            {
                var conventionalProbeAssemblySetup = SetupAdjustment.GetConventionalProbeAssembly(setup.PhasedArrayTechnology, setup.ConventionalTechnology, groupSetup.ConnectorIdentifier);
                if (conventionalProbeAssemblySetup is not null)
                {
                    var pulserSkewAngle = conventionalProbeAssemblySetup.PulserPositioningSetup?.SkewAngle;
                    if (pulserSkewAngle is not null && !SkewUtils.IsSkewSupported((double)pulserSkewAngle))
                    {
                        validationResult.Add(ValidationType.UnsupportedProbeSkewAngle);
                        return;
                    }

                    var receiverSkewAngle = conventionalProbeAssemblySetup.ReceiverPositioningSetup?.SkewAngle;
                    if (receiverSkewAngle is not null && !SkewUtils.IsSkewSupported((double)receiverSkewAngle))
                    {
                        validationResult.Add(ValidationType.UnsupportedProbeSkewAngle);
                        return;
                    }
                }
            }
        }
        #endregion
    }
}
