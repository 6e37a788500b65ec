namespace Minoza.Model.Layout
{
    /// <summary>
    /// A leaf of a layout tree.
    /// </summary>
    public interface IAreaNode : ITreeNode
    {
        AreaType AreaType { get; }

        ScanType ScanType { get; }
    }
}
