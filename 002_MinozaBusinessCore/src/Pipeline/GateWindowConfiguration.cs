/*
 * Holds a list of gate ids along with a source, a correction type and a group data id. One lock
 * guards the list, so one thread can replace it while another copies it out. ReplaceGateIds sets a
 * dirty flag, which lets TryGetGateIdsIfChanged skip the copy when nothing changed. GetGateIds
 * copies the list every time and also clears the flag.
 */
using System.Collections.Generic;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Pipeline
{
    public class GateWindowConfiguration : IThreadSafeGateWindowList
    {
        private readonly object _lock = new object();
        private readonly List<ushort> _gateIds = new List<ushort>();
        /// <summary>
        /// Every replace sets this flag and either read clears it, so each replacement is reported
        /// as changed to at most one TryGetGateIdsIfChanged call.
        /// </summary>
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
        /// The caller's list is reused: it is cleared and refilled only when the flag is set, and
        /// left untouched when false is returned.
        /// </summary>
        public bool TryGetGateIdsIfChanged(ref List<ushort> gateIds)
        {
            lock (_lock)
            {
                if (!_isGateIdListDirty)
                {
                    return false;
                }

                _isGateIdListDirty = false;
                gateIds.Clear();
                gateIds.AddRange(_gateIds);
            }

            return true;
        }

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
