/*
 * Adds raster scan to, or removes it from, the encoding's inspection types depending on the
 * context groups. With one group, raster is removed if the first phased-array group uses Tofd, or
 * if IsMultiUt is true while the debug option is off; otherwise it is added. With more than one
 * group it is always removed, and with none the inspection types are left as they are.
 */
using System.Linq;
using BaseUtil.Net.Math;
using Minoza.Model;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.SingleElement;

namespace Minoza.BusinessCore.Mechanical
{
    internal sealed class RasterAvailabilityUpdater
    {
        private readonly IEncoding _encoding;
        private readonly IContextGroupList _contextGroupList;

        public RasterAvailabilityUpdater(IEncoding encoding, IContextGroupList contextGroupList)
        {
            _encoding = encoding;
            _contextGroupList = contextGroupList;
        }

        public void UpdateRasterInspectionTypeAvailability()
        {
            // A count of zero matches neither branch, so nothing changes.
            if (_contextGroupList.Count == 1)
            {
                if (HasTofdGroup() || (IsMultiUt() && !Minoza.Model.DebugOptions.EditableBeamScanOffsetRaster))
                {
                    _encoding.RemoveRasterScanFromInspectionType();
                }
                else
                {
                    _encoding.AddRasterScanToInspectionType();
                }
            }
            else if (_contextGroupList.Count > 1)
            {
                _encoding.RemoveRasterScanFromInspectionType();
            }
        }

        /// <summary>
        /// True only when the single group is a phased-array conventional group with multi-Ut
        /// available, at least one context and a positioning, and some context's beam scan offset
        /// differs from the positioning's scan offset. For example, beam offsets 0 and 5 against a
        /// reference of 0 give true.
        /// </summary>
        private bool IsMultiUt()
        {
            if (_contextGroupList.Count != 1)
            {
                return false;
            }

            var group = _contextGroupList[0] as IPhasedArrayConventionalContextGroup;

            if (group is null)
            {
                return false;
            }

            if (!group.IsMultiUtAvailable())
            {
                return false;
            }

            var contexts = group.Contexts;

            if (contexts.Count is 0)
            {
                return false;
            }

            var positioning = group.GetProbePositioning();

            if (positioning is null)
            {
                return false;
            }

            var referenceOffset = positioning.ScanOffset.Value;
            
            foreach (var context in contexts)
            {
                if (!Comparison.AreApproximatelyEqual(context.BeamPositioning.ScanOffsetRelativeToUniverse, referenceOffset))
                {
                    return true;
                }
            }

            return false;
        }

        private bool HasTofdGroup()
        {
            // Only the first phased-array group is checked; if it is not an
            // IPhasedArrayConventionalContextGroup, the result is false.
            var phasedArrayContextGroup = _contextGroupList.GetByGroupTechnology(Technology.PhasedArrayUltrasound).FirstOrDefault() as IPhasedArrayConventionalContextGroup;

            if (phasedArrayContextGroup is null)
            {
                return false;
            }

            return phasedArrayContextGroup.InspectionTechnique.Value is InspectionTechnique.Tofd;
        }
    }
}
