/*
 * Holds the pending GPU clear request for playback: which data types to clear and for which
 * groups. The Set methods overwrite the request, and ResetToDefault returns it to "nothing to
 * clear". A single selected group takes precedence over the group list built from the current
 * groups.
 */
using Minoza.DataComponent;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Playback
{
    public class GpuClearConfiguration : IGpuClearConfiguration
    {        
        private readonly IReadonlyGroups _groups;
        private readonly List<uint> _groupIds;
        private uint? _selectedGroupId;
        
        public GpuDataType ClearDataType { get; private set; }

        /// <summary>
        /// When a single group is selected, each read returns a new one-element list. Otherwise it
        /// returns the shared internal list, which later Set calls change.
        /// </summary>
        public IReadOnlyList<uint> GroupIds => _selectedGroupId != null ? new List<uint> { _selectedGroupId.Value } : _groupIds;

        public bool IsClearNeeded => ClearDataType != GpuDataType.None;

        public bool IsClearAllAndResetScrolling { get; private set; }

        public GpuDataType ResetScrollingDataType { get; private set; }
        
        public GpuClearConfiguration(IReadonlyGroups groups)
        {
            _groups = groups;
            _groupIds = new List<uint>();
            ResetToDefault();
        }

        public void SetClear(GpuDataType gpuDataType, uint groupId)
        {
            ClearDataType = gpuDataType;
            _selectedGroupId = groupId;
            IsClearAllAndResetScrolling = false;
        }

        public void SetClearAllAndResetScrolling()
        {
            // An explicit set of data types rather than AllDataTypes, and the group list is
            // refilled from the groups present at the time of the call.
            ClearDataType = GpuDataType.AscanData | GpuDataType.BscanData | GpuDataType.CscanData | GpuDataType.SscanData | GpuDataType.TfmTopData | GpuDataType.TfmSideData | GpuDataType.TfmEndData | GpuDataType.TfmTopGateData | GpuDataType.TfmSideGateData;
            _selectedGroupId = null;
            _groupIds.Clear();
            for (int i = 0; i < _groups.Count; i++)
            {
                _groupIds.Add(_groups[i].ID);
            }
            IsClearAllAndResetScrolling = true;
        }

        public void SetClearAll()
        {
            ClearDataType = GpuDataType.AllDataTypes;
            _selectedGroupId = null;
            _groupIds.Clear();
            for (var i = 0; i < _groups.Count; ++i)
            {
                _groupIds.Add(_groups[i].ID);
            }
        }

        public void ResetToDefault()
        {
            ClearDataType = GpuDataType.None;
            _groupIds.Clear();
            _selectedGroupId = null;
            ResetScrollingDataType = GpuDataType.None;
            IsClearAllAndResetScrolling = false;
        }

        public void SetResetScrolling(GpuDataType gpuDataType)
        {
            // Types accumulate by bitwise OR across calls and are cleared only by ResetToDefault.
            ResetScrollingDataType |= gpuDataType;
        }
    }
}
