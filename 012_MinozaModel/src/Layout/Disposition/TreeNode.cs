/*
 * Base class for layout tree nodes: it carries name, id, width and height dimensions and a node
 * type fixed at construction. It also computes the minimum pixel size a subtree needs. For a
 * split, children's minimums are summed along the split direction and the largest is taken across
 * it. A leaf contributes its own dimension's minimum, and a null node or missing dimension counts
 * as zero.
 */
using System.Linq;

namespace Minoza.Model.Layout.Disposition
{
    internal abstract class TreeNode : ITreeNode
    {
        public string Name { get; set; }

        public int Id { get; set; }

        public IDimension Width { get; set; }

        public IDimension Height { get; set; }

        public NodeType NodeType { get; }

        protected TreeNode(NodeType nodeType)
        {
            NodeType = nodeType;
        }

        public int GetMinimumWidthPixels()
        {
            return GetMinimumWidthPixelsRecursive(this);
        }

        public int GetMinimumHeightPixels()
        {
            return GetMinimumHeightPixelsRecursive(this);
        }

        /// <summary>
        /// Empty by default; ScanNode overrides it to pass the change on to its scan.
        /// </summary>
        public virtual void OnPixelSizeChanged()
        {
        }

        /// <summary>
        /// A split that is not Horizontal places children side by side for width. Children needing
        /// 100 and 150 pixels give 250 there, while a Horizontal split gives 150.
        /// </summary>
        private static int GetMinimumWidthPixelsRecursive(ITreeNode node)
        {
            if (node == null)
            {
                return 0;
            }

            if (node.NodeType == NodeType.Split)
            {
                if (((ISplitNode)node).Orientation != Orientation.Horizontal)
                {
                    return ((ISplitNode)node).Children.Sum((childNode) => GetMinimumWidthPixelsRecursive(childNode));
                }

                return ((ISplitNode)node).Children.Max((childNode) => GetMinimumWidthPixelsRecursive(childNode));
            }

            return node.Width?.MinimumPixels ?? 0;
        }

        /// <summary>
        /// Mirror of the width rule: a Horizontal split stacks children, so minimum heights of 40
        /// and 60 give 100. Any other orientation gives 60.
        /// </summary>
        private static int GetMinimumHeightPixelsRecursive(ITreeNode node)
        {
            if (node == null)
            {
                return 0;
            }

            if (node.NodeType == NodeType.Split)
            {
                if (((ISplitNode)node).Orientation != Orientation.Horizontal)
                {
                    return ((ISplitNode)node).Children.Max((childNode) => GetMinimumHeightPixelsRecursive(childNode));
                }

                return ((ISplitNode)node).Children.Sum((childNode) => GetMinimumHeightPixelsRecursive(childNode));
            }

            return node.Height?.MinimumPixels ?? 0;
        }
    }
}
