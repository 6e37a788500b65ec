/*
 * Area nodes are tree nodes tagged as areas whose area and scan types are fixed at construction;
 * the custom variant pins the area type and takes only the scan type.
 */
namespace Minoza.Model.Layout.Disposition
{
    internal class CustomNode : AreaNode
    {
        public CustomNode(ScanType scanType) : base(AreaType.CustomScan, scanType)
        {
        }
    }

    internal abstract class AreaNode : TreeNode, IAreaNode
    {
        public AreaType AreaType { get; private set; }
        public ScanType ScanType { get; private set; }

        protected AreaNode(AreaType regionType, ScanType scanType) : base(NodeType.Area)
        {
            this.AreaType = regionType;
            this.ScanType = scanType;
        }
    }
}
