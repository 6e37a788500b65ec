/*
 * Decides whether one reading can be offered for a given group and optional specimen, using
 * criteria fixed at construction. IsReadingAvailable joins six conditions with short-circuit AND:
 * gate, group technology (plus inspection technique for conventional groups), at least one enabled
 * C-scan gate, thickness, TFM mode, and the feature flag. Once a condition fails, the ones after
 * it are not evaluated. Some of the individual checks are also public so callers can test one
 * criterion alone.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using Minoza.Model.Playback;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.Model.Reading
{
    public class ReadingRequirement
    {
        private GateID? GateId { get; }
        private IReadOnlyList<Technology> GroupTechnologies { get; }
        public bool NeedAtLeastOneGateAvailable { get; }
        private bool NeedThickness { get; }
        public bool FeatureEnabled { get; }
        public PlaybackType PlaybackType { get; }
        private IReadOnlyList<InspectionTechnique> SupportedInspectionTechniques { get; }
        public TfmMode? TfmMode { get; }

        /// <summary>
        /// Only groupTechnologies is null-checked. The inspection technique list is read only for
        /// groups that have conventional formation settings.
        /// </summary>
        public ReadingRequirement(GateID? gateId, IReadOnlyList<Technology> groupTechnologies, IReadOnlyList<InspectionTechnique> supportedInspectionTechniques, bool needAtLeastOneGateAvailable, bool needThickness, PlaybackType playbackType = PlaybackType.None, TfmMode? tfmMode = null, bool featureEnabled = true)
        {
            groupTechnologies.ThrowIfNull(nameof(groupTechnologies));

            PlaybackType = playbackType;
            GateId = gateId;
            GroupTechnologies = groupTechnologies;
            NeedAtLeastOneGateAvailable = needAtLeastOneGateAvailable;
            NeedThickness = needThickness;
            SupportedInspectionTechniques = supportedInspectionTechniques;
            TfmMode = tfmMode;
            FeatureEnabled = featureEnabled;
        }

        /// <summary>
        /// The order matters only for cost and side effects. The result is true only when every
        /// condition holds, and FeatureEnabled is checked last.
        /// </summary>
        public bool IsReadingAvailable(IGroup group, ISpecimen? specimen) =>
            IsGateRequirementMet(group)
            && IsGroupTechnologyRequirementMet(group)
            && IsNeedAtLeastOneGateAvailableRequirementMet(group)
            && IsThicknessRequirementMet(specimen)
            && IsTfmModeRequirementMet(group)
            && FeatureEnabled;

        private bool IsGateRequirementMet(IGroup group)
        {
            // With no gate requested, the gate is no constraint at all.
            if (!GateId.HasValue)
            {
                return true;
            }

            // Full-matrix-capture groups can satisfy only a gate A requirement. Enablement is read
            // from the TFM formation settings, so requesting any other gate on such a group always
            // fails.
            if (group.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound)
            {
                return GateId == GateID.A && group.FormationSettings.TotalFocusingMethod.Value!.GateA.Enabled;
            }

            // Other technologies look the gate up with a first argument of 0. A null result (gate
            // not defined) counts as not met.
            var gate = group.GetGate(0, GateId.Value);
            return gate is not null && gate.IsEnabled.Value;
        }

        public bool IsNeedAtLeastOneGateAvailableRequirementMet(IGroup group)
        {
            if (!NeedAtLeastOneGateAvailable)
            {
                return true;
            }

            bool isAtLeastOneGateAvailable = false;

            // If there is no ultrasound formation or no current selector, the loop is skipped and
            // the requirement fails. A selector whose gates are all disabled fails the same way.
            var gateSelector = group.FormationSettings.UltrasoundFormation.Value?.CScanGateAccessor.GetCurrentGateSelector();
            if (gateSelector is not null)
            {
                foreach (var gate in gateSelector.AvailableValues)
                {
                    if (gate.IsEnabled.Value)
                    {
                        isAtLeastOneGateAvailable = true;
                        break;
                    }
                }
            }

            return isAtLeastOneGateAvailable;
        }

        private bool IsGroupTechnologyRequirementMet(IGroup group)
        {
            // Conventional groups must match both the technology list and the inspection technique
            // list. All other groups are judged on technology alone.
            if (group.FormationSettings.Conventional.Value != null)
            {
                var inspectionTechnique = group.FormationSettings.Conventional.Value.InspectionTechnique.Value;
                return IsGroupTechnologyRequirementMet(group.GroupTechnology.Value)
                    && IsInspectionTechniqueRequirementMet(inspectionTechnique);
            }

            return IsGroupTechnologyRequirementMet(group.GroupTechnology.Value);
        }

        public bool IsGroupTechnologyRequirementMet(Technology groupTechnology)
        {
            return GroupTechnologies.Contains(groupTechnology);
        }

        private bool IsThicknessRequirementMet(ISpecimen? specimen)
        {
            if (!NeedThickness)
            {
                return true;
            }

            // A missing specimen counts as met. Only a specimen whose part type is Bar fails when
            // thickness is required.
            if (specimen is null)
            {
                return true;
            }

            return specimen.PartType.Value != PartType.Bar;
        }

        public bool IsInspectionTechniqueRequirementMet(InspectionTechnique inspectionTechnique)
        {
            return SupportedInspectionTechniques.Contains(inspectionTechnique);
        }

        public bool IsTfmModeRequirementMet(IGroup group)
        {
            // A null TfmMode accepts any group mode. Otherwise the group's mode must equal it
            // exactly.
            if (TfmMode.HasValue)
            {
                return group.TfmMode == TfmMode.Value;
            }

            return true;
        }
    }
}
