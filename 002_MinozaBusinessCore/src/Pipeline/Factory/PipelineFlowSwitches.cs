/*
 * Tracks per-group switches that gate data flow, in two maps of group ID to data type to switch,
 * one for cycle data types and one for buffer data types. The add methods check that the data type
 * belongs to the map's kind and reject a repeated group and type pair. Switches are then turned on
 * or off in bulk or per cycle group. WillAnyDataBeProduced asks the GPU buffer definitions first
 * and the switch states after. The two GetData methods fold each group's registered types into
 * GpuDataType flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Utils;
using IActivatable = Minoza.BusinessCore.Utils.IActivatable;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.ProcessConfiguration.GpuBuffer;

namespace Minoza.BusinessCore.Pipeline.Factory
{
    /// <summary>
    /// Keeps tracks of activatable objects(switches) that prevents data of specified
    /// types to go further down a pipeline.
    ///
    /// This is useful to prevent data production if neither end user (process engine)
    /// nor common context (device process) needs or can consume the data.
    /// This also allows to prevent data processings if no one needs the data.
    /// </summary>
    public class PipelineFlowSwitches
    {
        /// <summary>
        /// Indicates the type of data activatables can block the flow of.
        /// </summary>
        public enum BranchDataType
        {
            /// <summary>
            /// Undefined is in neither the cycle set nor the buffer set, so both add methods reject
            /// it; it maps to GpuDataType.None.
            /// </summary>
            Undefined = 0,
            AScan,
            SScan,
            TFMEndScan,
            Readings,
            MinimumThicknessReadings,
            BScan,
            CScan,
            TFMBufferScan,
        }

        /// <summary>
        /// Cycle switches only (AScan, SScan, TFMEndScan, Readings, MinimumThicknessReadings); each
        /// inner dictionary holds at most one switch per data type.
        /// </summary>
        private readonly Dictionary<uint, Dictionary<BranchDataType, IActivatable>> _groupCycleFlowSwitches;
        /// <summary>
        /// Buffer switches only (BScan, CScan, TFMBufferScan), filled by
        /// AddHistoricalBranchSwitchForGroup.
        /// </summary>
        private readonly Dictionary<uint, Dictionary<BranchDataType, IActivatable>> _groupBufferFlowSwitches;


        /// <summary>
        /// Keys is a live view of the dictionary, so adding a group while a caller enumerates these
        /// IDs makes that enumeration throw.
        /// </summary>
        public virtual IEnumerable<uint> CycleGroupIds => _groupCycleFlowSwitches.Keys;
        public virtual IEnumerable<uint> BufferGroupIds => _groupBufferFlowSwitches.Keys;

        /// <summary>
        /// The soft process global configuration.
        ///
        /// WARNING: Not exclusively dedicated to this class
        /// object hasn't ownership (not responsible for disposal)
        /// </summary>
        public CscanSoftProcessConfiguration SoftProcessConfiguration { get; set; }
        /// <summary>
        /// May be null; WillAnyDataBeProduced reads it through null-conditional access and then
        /// treats both buffer definitions as producing nothing.
        /// </summary>
        public virtual GpuBufferConfiguration GpuBufferConfiguration { get; set; }

        public PipelineFlowSwitches()
        {
            _groupCycleFlowSwitches = new Dictionary<uint, Dictionary<BranchDataType, IActivatable>>();
            _groupBufferFlowSwitches = new Dictionary<uint, Dictionary<BranchDataType, IActivatable>>();
        }

        internal virtual void AddCycleBranchSwitchForGroup(uint groupId, BranchDataType branchDataType, IActivatable flowSwitchActivatable)
        {
            // The type check comes first, so passing BScan throws even for a group that has no
            // entry yet.
            if (!IsBranchDataTypeACycleType(branchDataType))
            {
                throw new InvalidOperationException("The branch data type should be a cycle type.");
            }

            // An existing group gets the new type added; a type already present throws instead of
            // replacing the stored switch.
            if (_groupCycleFlowSwitches.ContainsKey(groupId))
            {
                if (!_groupCycleFlowSwitches[groupId].ContainsKey(branchDataType))
                {
                    _groupCycleFlowSwitches[groupId].Add(branchDataType, flowSwitchActivatable);
                    return;
                }
                throw new InvalidOperationException("A branch already exists for this group and data type");
            }

            // A new group gets a fresh inner dictionary holding just this switch.
            _groupCycleFlowSwitches[groupId] = new Dictionary<BranchDataType, IActivatable>
            {
                {branchDataType, flowSwitchActivatable }
            };
        }

        public void AddHistoricalBranchSwitchForGroup(uint groupId, BranchDataType branchDataType, IActivatable flowSwitchActivatable)
        {
            // Same rules as the cycle version, but only BScan, CScan and TFMBufferScan are
            // accepted.
            if (!IsBranchDataTypeABufferType(branchDataType))
            {
                throw new InvalidOperationException("The branch data type should be a buffer type.");
            }

            if (_groupBufferFlowSwitches.ContainsKey(groupId))
            {
                if (!_groupBufferFlowSwitches[groupId].ContainsKey(branchDataType))
                {
                    _groupBufferFlowSwitches[groupId].Add(branchDataType, flowSwitchActivatable);
                    return;
                }
                throw new InvalidOperationException("A branch already exists for this group and data type");
            }

            // A new group gets a fresh inner dictionary holding just this switch.
            _groupBufferFlowSwitches[groupId] = new Dictionary<BranchDataType, IActivatable>
            {
                {branchDataType, flowSwitchActivatable }
            };
        }

        /// <summary>
        /// Deactivates all the created historical branch's <see cref="IActivatable"/>.
        ///
        /// This stops the data from flowing.
        /// </summary>
        public virtual void DeactivateAllBufferBranches()
        {
            // Deactivating a switch stops its data, so this closes every buffer branch of every
            // group.
            foreach (var activatable in _groupBufferFlowSwitches.Values.SelectMany(kvp => kvp.Values))
            {
                activatable.Deactivate();
            }
        }

        /// <summary>
        /// Deactivates all the created cycle branch's <see cref="IActivatable"/>.
        ///
        /// This stops the data from flowing.
        /// </summary>
        public virtual void DeactivateAllCycleBranches()
        {
            // Only cycle switches are deactivated; buffer switches keep their state.
            foreach (var activatable in _groupCycleFlowSwitches.Values.SelectMany(kvp => kvp.Values))
            {
                activatable.Deactivate();
            }
        }

        /// <summary>
        /// Activates the <see cref="IActivatable"/> for a specific group.
        /// </summary>
        public virtual void ActivateCycleBranchFor(uint groupId, BranchDataType branchDataType)
        {
            // An unknown group or a type not registered for it is ignored without error, and
            // buffer switches cannot be reached here.
            if (_groupCycleFlowSwitches.TryGetValue(groupId, out var groupDict) &&
                groupDict.TryGetValue(branchDataType, out var activatableFlowSwitch))
            {
                activatableFlowSwitch.Activate();
            }
        }

        /// <summary>
        /// Activates all <see cref="IActivatable"/> that we have.
        /// </summary>
        public virtual void ActivateAllBranches()
        {
            // Cycle maps come first, then buffer maps, so every registered switch is activated
            // once.
            foreach (var branchDict in _groupCycleFlowSwitches.Values.Concat(_groupBufferFlowSwitches.Values))
            {
                foreach (var flowSwitchActivatable in branchDict.Values)
                {
                    flowSwitchActivatable.Activate();
                }
            }
        }

        /// <summary>
        /// Must agree with the cycle types handled in ToGpuDataType; a type missing here can never
        /// be added as a cycle branch.
        /// </summary>
        private static bool IsBranchDataTypeACycleType(BranchDataType branchDataType)
        {
            return branchDataType == BranchDataType.AScan
                    || branchDataType == BranchDataType.SScan
                    || branchDataType == BranchDataType.TFMEndScan
                    || branchDataType == BranchDataType.Readings
                    || branchDataType == BranchDataType.MinimumThicknessReadings;
        }

        private static bool IsBranchDataTypeABufferType(BranchDataType branchDataType)
        {
            return branchDataType == BranchDataType.BScan
                || branchDataType == BranchDataType.CScan
                || branchDataType == BranchDataType.TFMBufferScan;
        }

        /// <summary>
        /// Returns true at the first source found to produce data: enabled GPU buffer groups first,
        /// then any activated cycle or buffer switch. Without a GPU branch GpuBufferConfiguration is
        /// null and only the switches count.
        /// </summary>
        internal virtual bool WillAnyDataBeProduced()
        {
            // When GpuBufferConfiguration is null, the ?. passes null and the overload returns
            // false, so the check moves on to the next source.
            if (WillConfigurationProduceAnyData(GpuBufferConfiguration?.PaBufferDefinition))
            {
                return true;
            }

            if (WillConfigurationProduceAnyData(GpuBufferConfiguration?.TfmBufferDefinition))
            {
                return true;
            }

            // A registered switch counts only while IsActivated is true, so after
            // DeactivateAllCycleBranches and DeactivateAllBufferBranches this and the next check
            // return false.
            if (WillConfigurationProduceAnyData(_groupCycleFlowSwitches))
            {
                return true;
            }

            if (WillConfigurationProduceAnyData(_groupBufferFlowSwitches))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A group counts only if it is enabled and requests a type other than None; an empty
        /// GroupDefinitions list gives false.
        /// </summary>
        private static bool WillConfigurationProduceAnyData(PaBufferDefinition paBuffer)
        {
            if (paBuffer == null)
            {
                return false;
            }
            foreach (var groupDefinition in paBuffer.GroupDefinitions)
            {
                if (groupDefinition.RequestedDataType != GpuDataType.None && groupDefinition.Enable)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same rule applied to the TFM buffer's group definitions.
        /// </summary>
        private static bool WillConfigurationProduceAnyData(TfmBufferDefinition paBuffer)
        {
            if (paBuffer == null)
            {
                return false;
            }
            foreach (var groupDefinition in paBuffer.GroupDefinitions)
            {
                if (groupDefinition.RequestedDataType != GpuDataType.None && groupDefinition.Enable)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool WillConfigurationProduceAnyData(Dictionary<uint, Dictionary<BranchDataType, IActivatable>> branches)
        {
            if (branches == null)
            {
                return false;
            }

            // Flattens all groups' switches and stops at the first activated one.
            foreach (var branch in branches.Values.SelectMany(d => d.Values))
            {
                if (branch.IsActivated)
                {
                    return true;
                }
            }

            return false;
        }

        internal IReadOnlyList<(uint id, GpuDataType dataTypes)> GetCycleBranchesDataProduced()
        {
            return GetDataProduced(_groupCycleFlowSwitches);
        }

        internal IReadOnlyList<(uint id, GpuDataType dataTypes)> GetBufferBranchesDataProduced()
        {
            return GetDataProduced(_groupBufferFlowSwitches);
        }

        /// <summary>
        /// Reports what is registered, not what is activated: the flags of every type in a group
        /// are ORed together whatever the switch states. For example, group 3 holding AScan and
        /// Readings yields (3, AscanData | Readings).
        /// </summary>
        private static IReadOnlyList<(uint id, GpuDataType dataTypes)> GetDataProduced(Dictionary<uint, Dictionary<BranchDataType, IActivatable>> branches)
        {
            if (branches == null)
            {
                return null;
            }

            var result = new List<(uint id, GpuDataType dataTypes)>();
            foreach (var branchKvp in branches)
            {
                var dataTypes = GpuDataType.None;
                foreach (var branch in branchKvp.Value)
                {
                    dataTypes |= ToGpuDataType(branch.Key);
                }

                // Groups whose types all map to None are left out of the result.
                if (dataTypes != GpuDataType.None)
                {
                    result.Add((branchKvp.Key, dataTypes));
                }
            }

            // Returns null rather than an empty list when no group contributes, so callers must
            // check for null.
            return result.Any() ? result : null;
        }

        private static GpuDataType ToGpuDataType(BranchDataType bdt)
        {
            switch (bdt)
            {
                case BranchDataType.Undefined:
                    return GpuDataType.None;
                case BranchDataType.AScan:
                    return GpuDataType.AscanData;
                case BranchDataType.SScan:
                    return GpuDataType.SscanData;
                case BranchDataType.TFMEndScan:
                    return GpuDataType.TfmEndData;
                case BranchDataType.Readings:
                    return GpuDataType.Readings;
                case BranchDataType.MinimumThicknessReadings:
                    return GpuDataType.MinThicknessReadings;
                case BranchDataType.BScan:
                    return GpuDataType.BscanData;
                case BranchDataType.CScan:
                    return GpuDataType.CscanData;
                case BranchDataType.TFMBufferScan:
                    // One buffer type sets two flags, top and side, so a group's combined flags
                    // can hold more bits than it has switches.
                    return GpuDataType.TfmTopData | GpuDataType.TfmSideData;
                default:
                    // Values outside the declared members map to None and so add no flag.
                    return GpuDataType.None;
            }
        }
    }
}
