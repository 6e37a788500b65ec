/*
 * Holds a pending GPU clear request, meaning which data type to clear and for which groups, plus a
 * set of data types whose scrolling must be reset. Callers fill it with SetClear or SetClearAll
 * and SetResetScrolling, read it, and call ResetToDefault to drop everything. The constructor
 * starts in that default state.
 */
using System.Collections.Generic;
using Minoza.DataComponent;

namespace Minoza.BusinessCore.Playback
{
    public class GpuClearConfiguration : IGpuClearConfiguration
    {
        public GpuDataType ClearDataType { get; private set; }

        /// <summary>
        /// A group chosen by SetClear wins and is returned as a new one-item list. Otherwise the
        /// list filled by SetClearAll is returned, which is empty after ResetToDefault.
        /// </summary>
        public IReadOnlyList<uint> GroupIds { get
            {
                if (_selectedGroupId != null)
                {
                    return new List<uint>(new [] {_selectedGroupId.Value});
                }
                return _groupIds;
            } }

        public bool IsClearNeeded
        {
            get { return ClearDataType != GpuDataType.NONE; }
        }

        public bool IsResetScrollingNeeded => ResetScrollingDataType != GpuDataType.NONE;

        public GpuDataType ResetScrollingDataType { get; private set; }

        public bool IsClearAll { get; private set; }

        private readonly List<uint> _groupIds;

        private readonly IReadonlyGroups _groups;

        private uint? _selectedGroupId;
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
            IsClearAll = false;
        }

        public void SetClearAll()
        {
            ClearDataType = GpuDataType.ALL;
            _selectedGroupId = null;
            _groupIds.Clear();
            // Group IDs are captured now, so groups added later are not part of this clear-all.
            for (var i = 0; i < _groups.Count; ++i)
            {
                _groupIds.Add(_groups[i].ID);
            }

            IsClearAll = true;
        }

        public void ResetToDefault()
        {
            ClearDataType = GpuDataType.NONE;
            _groupIds.Clear();
            _selectedGroupId = null;
            ResetScrollingDataType = GpuDataType.NONE;
            IsClearAll = false;
        }

        public void SetResetScrolling(GpuDataType gpuDataType)
        {
            // Bits accumulate: calling with A and then with B leaves A | B set until
            // ResetToDefault.
            ResetScrollingDataType |= gpuDataType;
        }
    }
}
