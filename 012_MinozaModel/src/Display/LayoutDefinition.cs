using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using Minoza.Model.Data;
using Minoza.Model.Inspection;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Display
{
    /// <summary>
    /// Describes one layout and the conditions it needs; IsAvailable checks all of them, and every
    /// condition must hold.
    /// </summary>
    public class LayoutDefinition
    {
        public LayoutType LayoutType { get; }
        public LayoutType FallbackLayout { get; }

        public IReadOnlyList<Technology> SupportedTechnologies { get; }

        // Determine the number of groups displayed by the layout.
        public LayoutGroupMode LayoutGroupMode { get; }

        /// <summary>
        /// If true, the layout is only available when the current group has at least 1 gate defined.
        /// </summary>
        public bool RequireOneGateOnCurrentGroup { get; }

        /// <summary>
        /// If true, the layout is only available when at least one Pa group has at least 1 gate
        /// defined.
        /// </summary>
        public bool RequireOneGateOnAnyPaGroup { get; }

        /// <summary>
        /// If true, the layout is only available when at current setup hold at least one Pa group and one UT group.
        /// </summary>
        public bool RequireAtLeastOnePaAndOneUtGroup { get; }

        /// <summary>
        /// If true, layout is only available is the Inspection State is DataSource. Meaning that we are not browsing a File.
        /// </summary>
        public bool RequireDataSourceNormal { get; }


        /// <summary>
        /// If true, the layout is only available with State = Analysis when Inspection = Raster.
        /// </summary>
        public bool RequireAnalysisStateWhenRaster { get; }

        /// <summary>
        /// Only the technology list is null-checked. The list is stored as given, so later changes
        /// to it change availability.
        /// </summary>
        public LayoutDefinition(LayoutType layoutType,
                                LayoutType fallbackLayout,
                                IReadOnlyList<Technology> supportedTechnologies,
                                LayoutGroupMode layoutGroupMode,
                                bool requireAGateOnCurrentGroup = false,
                                bool requireAGateOnAnyPhasedArrayGroup = false,
                                bool requireAtLeastOnePaAndUtGroup = false,
                                bool requireContextTrackingOnNormal = false,
                                bool requireAnalysisStateWhenRaster = false)
        {
            supportedTechnologies.ThrowIfNull(nameof(supportedTechnologies));

            LayoutType               = layoutType;
            FallbackLayout           = fallbackLayout;
            SupportedTechnologies    = supportedTechnologies;
            LayoutGroupMode          = layoutGroupMode;
            RequireOneGateOnCurrentGroup = requireAGateOnCurrentGroup;
            RequireOneGateOnAnyPaGroup = requireAGateOnAnyPhasedArrayGroup;
            RequireAtLeastOnePaAndOneUtGroup = requireAtLeastOnePaAndUtGroup;
            RequireDataSourceNormal  = requireContextTrackingOnNormal;
            RequireAnalysisStateWhenRaster = requireAnalysisStateWhenRaster;
        }

        /// <summary>
        /// The group mode must match exactly; a single group layout is never offered in multi mode.
        /// </summary>
        public bool IsAvailable(Technology technology, LayoutGroupMode layoutGroupMode,
                                bool hasAnyGateOnCurrentGroup, bool hasAnyGateOnAnyPhasedArrayGroup,
                                bool hasAtLeastOnePaAndOneUtGroup, DataSourceType dataSourceType, State state,
                                InspectionType inspectionType)
        {
            return SupportedTechnologies.Contains(technology)
                   && LayoutGroupMode == layoutGroupMode
                   && HasGateOnCurrentGroupRequirement(hasAnyGateOnCurrentGroup)
                   && HasGateOnAnyPhasedArrayGroupRequirement(hasAnyGateOnAnyPhasedArrayGroup)
                   && HasAtLeastOnePaAndOneUtGroupRequirement(hasAtLeastOnePaAndOneUtGroup)
                   && HasDataSourceTypeRequirement(dataSourceType, state)
                   && HasAnalysisStateWhenRasterRequirement(state, inspectionType);
        }

        private bool HasAtLeastOnePaAndOneUtGroupRequirement(bool hasAtLeastOnePaAndOneUtGroup)
        {
            if (!RequireAtLeastOnePaAndOneUtGroup)
            {
                return true;
            }

            return hasAtLeastOnePaAndOneUtGroup;
        }

        private bool HasGateOnCurrentGroupRequirement(bool hasAnyGateOnCurrentGroup)
        {
            if (!RequireOneGateOnCurrentGroup)
            {
                return true;
            }

            return hasAnyGateOnCurrentGroup;
        }

        private bool HasGateOnAnyPhasedArrayGroupRequirement(bool hasAnyGateOnAnyPhasedArrayGroup)
        {
            if (!RequireOneGateOnAnyPaGroup)
            {
                return true;
            }

            return hasAnyGateOnAnyPhasedArrayGroup;
        }

        private bool HasDataSourceTypeRequirement(DataSourceType dataSourceType, State state)
        {
            // While reviewing data the data source rule never applies, whatever
            // RequireDataSourceNormal says.
            if (state == State.Analysis)
            {
                return true;
            }

            if (RequireDataSourceNormal && dataSourceType != DataSourceType.Normal)
            {
                return false;
            }
            return true;
        }

        private bool HasAnalysisStateWhenRasterRequirement(State state, InspectionType inspectionType)
        {
            if (!RequireAnalysisStateWhenRaster)
            {
                return true;
            }

            // Only raster inspections are limited; for other inspection types the flag has no
            // effect. Raster passes only in ReviewData.
            if (inspectionType == InspectionType.Raster && state != State.Analysis)
            {
                return false;
            }

            return true;
        }
    }
}
