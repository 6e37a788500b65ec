/*
 * Holds a layout's tree of split and area nodes and answers queries about its scan areas by
 * walking the tree from the root. ScanCount and ScanNodes walk the whole tree again on every read,
 * so neither is cached and both reflect the current tree.
 */
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Layout.Disposition
{
    public class LayoutTree : ILayoutTree
    {

        public int ScanCount { get { return FlatEnumerate(RootNode, IsScan).Count(); } }

        internal TreeNode RootNode { get; set; }

        public string LayoutName { get; set; } = "AnonymousLayout";

        ITreeNode ILayoutTree.RootNode { get { return RootNode; } }

        public IReadOnlyList<IScanNode> ScanNodes { get { return FlatEnumerate(RootNode, IsScan).Cast<IScanNode>().ToList(); } }

        /// <summary>
        /// Pre-order walk: a node is yielded before its descendants, and only split nodes are
        /// descended into. A null root or a null child yields nothing.
        /// </summary>
        private static IEnumerable<ITreeNode> FlatEnumerate(ITreeNode node, System.Func<ITreeNode, bool> predicate)
        {
            if (node == null)
            {
                yield break;
            }

            if (predicate(node))
            {
                yield return node;
            }

            if (node.NodeType == NodeType.Split)
            {
                foreach (var result in ((ISplitNode)node).Children.SelectMany(c => FlatEnumerate(c, predicate)))
                {
                    yield return result;
                }
            }
        }

        private static bool IsScan(ITreeNode node)
        {
            return node != null && node.NodeType == NodeType.Area && ((IAreaNode)node).AreaType == AreaType.Scan;
        }
    }
}
