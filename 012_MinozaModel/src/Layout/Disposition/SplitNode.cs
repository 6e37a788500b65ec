/*
 * Split node with a fixed number of child slots, set at construction and at least one. Children
 * are placed into slots by index, and slots not yet assigned stay null.
 */
using System;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Disposition
{
    internal class SplitNode : TreeNode, ISplitNode
    {
        private readonly ITreeNode[] _nodes;
        public IReadOnlyList<ITreeNode> Children { get { return _nodes; } }

        public Orientation Orientation { get; }

        public SplitNode(Orientation orientation, int areaCount) : base(NodeType.Split)
        {
            if (areaCount < 1)
            {
                throw new ArgumentOutOfRangeException("areaCount", "AreaCount must be greater than 0.");
            }

            Orientation = orientation;
            _nodes = new ITreeNode[areaCount];
        }

        /// <summary>
        /// Overwrites whatever the slot already holds. For a node built with 3 areas the valid
        /// indices are 0 to 2; index 3 or -1 throws ArgumentOutOfRangeException.
        /// </summary>
        public void AssignArea(int areaIndex, ITreeNode node)
        {
            if (_nodes == null)
            {
                throw new InvalidOperationException("This node has not been split yet.");
            }

            if (areaIndex < 0 || areaIndex >= _nodes.Length)
            {
                throw new ArgumentOutOfRangeException("areaIndex", areaIndex, string.Format("AreaIndex must be between 0 and {0}.", _nodes.Length));
            }

            _nodes[areaIndex] = node;
        }
    }
}
