/*
 * Layout trees are built from nodes that share a width, height and node kind. Splits hold an
 * ordered child list with an orientation, areas carry a scan descriptor and a selection flag, and
 * a root record ties the tree to an id. Cursor and zoom settings are plain records.
 */
using System.Collections.Generic;
using Minoza.Model.Data;
using Minoza.Model.Layout.Disposition.Descriptors;

namespace Minoza.Model.Layout.Disposition
{
    public abstract class LayoutNode
    {
        public Dimension Width { get; set; }

        public Dimension Height { get; set; }

        public NodeType NodeType { get; protected set; }

        /// <summary>
        /// Both sizes start as Fill, so a node whose size is never set keeps that default.
        /// </summary>
        protected LayoutNode()
        {
            Height = Dimension.Fill;
            Width = Dimension.Fill;
        }
    }

    internal class LayoutCursor
    {
        public CursorUsage Type { get; set; }
        public bool Show { get; set; }
        public double Position { get; set; }
    }

    public class LayoutRoot
    {
        public int LayoutId { get; set; }
        public string DebugName { get; set; }
        public LayoutNode Root { get; set; }
    }

    internal class LayoutArea : LayoutNode
    {
        public LayoutScanDescriptor ScanDescriptor { get; set; }

        public bool Selected { get; set; }

        public LayoutArea()
        {
            NodeType = NodeType.Area;
            Selected = false;
        }
    }

    public class LayoutSplit : LayoutNode
    {
        public Orientation Orientation { get; set; }

        /// <summary>
        /// Created once here behind a private setter, so the list is never null and callers add to
        /// it rather than replace it.
        /// </summary>
        public IList<LayoutNode> ChildNodes { get; private set; }

        public LayoutSplit()
        {
            NodeType = NodeType.Split;
            ChildNodes = new List<LayoutNode>();
        }
    }

    internal class LayoutZoom
    {
        public bool Show { get; set; }
        public bool Enable { get; set; }
        public double Start { get; set; }
        public double Ratio { get; set; }
    }
}
