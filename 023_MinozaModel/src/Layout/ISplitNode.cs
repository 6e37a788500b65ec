using System.Collections.Generic;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// A layout node split into child nodes side by side (horizontal) or one above the other.
    /// </summary>
    public interface ISplitNode : ITreeNode
    {
        IReadOnlyList<ITreeNode> Children { get; }

        Orientation Orientation { get; }
    }
}
