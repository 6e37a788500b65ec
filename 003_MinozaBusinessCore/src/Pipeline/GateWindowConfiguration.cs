/*
 * Holds a gate id list that one caller replaces and another reads. A lock guards the list, and a
 * dirty flag marks a replacement that has not yet been read.
 */
using System.Collections.Generic;
using Minoza.Model.Reading;

namespace Minoza.BusinessCore.Pipeline
{
    public class GateWindowConfiguration : IThreadSafeGateWindowList
    {
        private readonly object _lock = new object();
        private readonly List<ushort> _gateIds = new List<ushort>();
        private bool _isGateIdListDirty;
        public int GroupDataID { get; set; }

        public SourceConfiguration Source { get; set; }
        public UltrasoundPositionCorrectionType CorrectionType { get; set; }

        public void ReplaceGateIds(IReadOnlyList<ushort> gateIds)
        {
            lock (_lock)
            {
                _gateIds.Clear();
                _gateIds.AddRange(gateIds);
                _isGateIdListDirty = true;
            }
        }

        /// <summary>
        /// Copies into the caller's list only when a replacement has not yet been read, then clears
        /// the flag. Otherwise it leaves the caller's list untouched and returns false.
        /// </summary>
        public bool TryGetGateIdsIfChanged(ref List<ushort> gateIds)
        {
            lock (_lock)
            {
                if (_isGateIdListDirty == false)
                {
                    return false;
                }

                _isGateIdListDirty = false;

                gateIds.Clear();
                gateIds.AddRange(_gateIds);
            }

            return true;
        }

        /// <summary>
        /// Copies unconditionally and also clears the dirty flag, so the next
        /// TryGetGateIdsIfChanged returns false until another replacement arrives.
        /// </summary>
        public void GetGateIds(ref List<ushort> gateIds)
        {
            lock (_lock)
            {
                _isGateIdListDirty = false;
                gateIds.Clear();
                gateIds.AddRange(_gateIds);
            }
        }
    }
}
