using System.Collections.Generic;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// The disposition of a layout: a tree of splits whose leaves are the areas.
    /// </summary>
    public interface ILayoutTree
    {
        string LayoutName { get; }

        int ScanCount { get; }

        ITreeNode RootNode { get; }

        IReadOnlyList<IScanNode> ScanNodes { get; }
    }
}
