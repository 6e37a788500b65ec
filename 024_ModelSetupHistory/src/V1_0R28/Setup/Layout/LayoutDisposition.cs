/*
 * Describes one layout entry by id, with a debug name and split and scan parts, and treats two
 * entries as the same whenever their LayoutID values match.
 */
using System;
using ModelSetupHistory.V1_0R28.Setup.Enums;
using ModelSetupHistory.V1_0R28.Setup.Layout.NodeDefinitions;
using ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Configuration;
using BaseUtil.Net.Value.Presentation;

namespace ModelSetupHistory.V1_0R28.Setup.Layout
{
    public class LayoutDisposition : IEquatable<LayoutDisposition>
    {
        public int LayoutID { get; set; }
        public string DebugName { get; set; }

        public LayoutItemDispositionSplit Split { get; set; }

        public LayoutItemDispositionScan Scan { get; set; }

        /// <inheritdoc />
        public bool Equals(LayoutDisposition other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Identity is LayoutID alone. DebugName, Split and Scan are ignored.
            return LayoutID == other.LayoutID;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as LayoutDisposition);
        }

        public override int GetHashCode()
        {
            // Hashing LayoutID alone keeps hash lookups in line with Equals, so changing LayoutID
            // on an entry already held in a set or as a dictionary key makes it unreachable there.
            return LayoutID.GetHashCode();
        }
    }
}
