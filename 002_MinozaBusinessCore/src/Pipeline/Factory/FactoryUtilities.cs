/*
 * Static helpers that turn configuration objects into pipeline-factory decisions: which encoder
 * type the data layer uses, whether a GPU branch or a direct-to-GPU C-scan is needed, how C-scan
 * and box-gate data selections are combined, and which group descriptors the data layer gets. The
 * methods share no state; each reads only its arguments and returns a new value.
 */
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.FullMatrixCapture;
using static Minoza.DataComponent.ProcessConfiguration.GpuBufferConfiguration;
using Minoza.DataComponent.RawData;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Pipeline.Factory
{
    /// <summary>
    /// Utilities for Pipeline Factory
    /// </summary>
    public class FactoryUtilities
    {
        /// <summary>
        /// Same choice as the public overload, except that analysis mode always gets the tick
        /// encoder, even for a time-based configuration.
        /// </summary>
        internal static EncoderTypeEnum GetDataLayerEncoderType(EncoderConfiguration encoderConfiguration, CreationMode mode)
        {
            // Time-based configurations map to the time encoder only outside analysis mode; every
            // other configuration gets the tick encoder whatever the mode.
            if (encoderConfiguration.IsTimeBased())
            {
                if (mode == CreationMode.Analysis)
                {
                    return EncoderTypeEnum.TickEncoder;
                }
                return EncoderTypeEnum.TimeEncoder;
            }
            return EncoderTypeEnum.TickEncoder;
        }

        /// <summary>
        /// Get encoder
        /// </summary>
        /// <param name="encoderConfiguration">EncoderConfiguration</param>
        /// <returns>Encoder</returns>
        [ManagedBy("GlobalController", "PipelineController")]
        public static EncoderTypeEnum GetDataLayerEncoderType(EncoderConfiguration encoderConfiguration)
        {
            if (encoderConfiguration.IsTimeBased())
            {
                return EncoderTypeEnum.TimeEncoder;
            }
            return EncoderTypeEnum.TickEncoder;
        }

        /// <summary>
        /// Is new Cscan present
        /// </summary>
        /// <param name="dataConfiguration">DataConfiguration</param>
        /// <returns>New Cscan present</returns>
        [ManagedBy("GlobalController", "PipelineController")]
        public static bool IsNewCscanPresent(DataConfiguration dataConfiguration)
        {
            // The && short-circuits, so First() runs only after IsMultiContextCScanPresent returns
            // true. Only the first multi-context C-scan entry's UseDirectToGpu flag decides the
            // result.
            return dataConfiguration.IsMultiContextCScanPresent() && dataConfiguration.MultiContextCScanDatas.First().UseDirectToGpu;
        }

        /// <summary>
        /// Is GPU branch needed
        /// </summary>
        /// <param name="dataConfiguration">DataConfiguration</param>
        /// <returns>GPU branch needed</returns>
        [ManagedBy("GlobalController", "PipelineController")]
        public static bool IsGpuBranchNeeded(DataConfiguration dataConfiguration)
        {
            // Only the first configuration of each kind is checked for a GPU setting. Total
            // focusing method configurations are tested before phased array ones, and either one
            // having Gpu set is enough to return true.
            if(dataConfiguration.TotalFocusingMethodScanConfigurations().Any() && dataConfiguration.TotalFocusingMethodScanConfigurations().First().Gpu != null)
            {
                return true;
            }
            if(dataConfiguration.PhaseArrayConfigurations().Any() && dataConfiguration.PhaseArrayConfigurations().First().Gpu != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Merge Cscan data and BoxGate data selection dictionary
        /// </summary>
        /// <param name="singleContextCScanDataConfiguration">SingleContextCScanDataConfiguration</param>
        /// <param name="boxGateConfiguration">BoxGateDataConfiguration</param>
        /// <returns>Merged dictionary</returns>
        [ManagedBy("GlobalController", "PipelineController")]
        public static IReadOnlyDictionary<CScanDataIdentifier, DataSelection>
            MergeReadingsDictionary(SingleContextCScanDataConfiguration singleContextCScanDataConfiguration, BoxGateDataConfiguration boxGateConfiguration)
        {
            // C-scan selections are added first so that they take priority over box-gate
            // selections with the same identifier.
            var mergedSelections = new Dictionary<CScanDataIdentifier, DataSelection>();
            if (singleContextCScanDataConfiguration != null)
            {
                foreach (var selectionByOrderIdentifier in singleContextCScanDataConfiguration.Configurations)
                {
                    mergedSelections.Add(selectionByOrderIdentifier.Key, selectionByOrderIdentifier.Value);
                }
            }

            if (boxGateConfiguration != null)
            {
                foreach (var selectionByOrderIdentifier in boxGateConfiguration.Configurations)
                {
                    // On a key collision the C-scan selection is kept and the box-gate one is
                    // dropped. For example, with key A in both inputs and key B only in the box
                    // gate, the result holds A from the C-scan and B from the box gate.
                    if (!mergedSelections.ContainsKey(selectionByOrderIdentifier.Key)) 
                    {
                        mergedSelections.Add(selectionByOrderIdentifier.Key, selectionByOrderIdentifier.Value);
                    }
                }
            }

            // If both configurations are null, the result is an empty dictionary.
            return mergedSelections;
        }

        /// <summary>
        /// Create data layer groups from context groups
        /// </summary>
        /// <param name="contextGroupList">List of IContextGroups</param>
        /// <returns>list of data layer Groups</returns>
        public static IReadOnlyList<Group> CreateDataLayerGroups(IReadOnlyList<IContextGroup> contextGroupList)
        {
            var groupList = new List<Group>();
            // A null input gives an empty list rather than null.
            if (contextGroupList is null)
            {
                return groupList;
            }

            foreach (var group in contextGroupList)
            {
                // Every formation other than total focusing method is cast to
                // IPhasedArrayConventionalContextGroup. A group that does not implement that
                // interface makes the cast throw InvalidCastException.
                if(group.FormationType != FormationType.TotalFocusingMethod)
                {
                    var concreteGroup = (IPhasedArrayConventionalContextGroup)group;
                    // The point count comes from the first context's A-scan window only. A null
                    // context list gives 0 points, and null gates give 0 C-scans per A-scan.
                    groupList.Add(new Group
                    {
                        AscanCount = concreteGroup.ContextsCount,
                        AscanPointCount = concreteGroup.Contexts?[0].AscanWindow.PointsQuantity ?? 0,
                        CscanCountPerAscan = concreteGroup.Gates?.Count ?? 0
                    });
                }
                else
                {
                    var concreteGroup = (ITotalFocusingMethodContextGroup)group;
                    // Total focusing method groups report no A-scans. Their size comes from the
                    // computation zone instead: index offsets become columns, and depth offsets
                    // become points per column.
                    groupList.Add(new Group
                    {
                        AscanCount = 0,
                        AscanPointCount = 0,
                        TfmColumnCount = concreteGroup.ComputationZone.IndexOffsetCount.Value,
                        TfmPointCountPerColumn = concreteGroup.ComputationZone.DepthOffsetCount.Value
                    });
                }
            }

            // The list holds one Group per input group, in input order.
            return groupList;
        }
    }
}
