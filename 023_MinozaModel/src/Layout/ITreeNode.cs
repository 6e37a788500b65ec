namespace Minoza.Model.Layout
{
    /// <summary>
    /// A node of a layout tree: a split into child nodes, or an area.
    /// </summary>
    public interface ITreeNode
    {
        string Name { get; }

        int Id { get; }

        IDimension Width { get; }

        IDimension Height { get; }

        NodeType NodeType { get; }

        int GetMinimumWidthPixels();

        int GetMinimumHeightPixels();
    }
}
