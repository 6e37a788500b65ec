namespace Minoza.Model.Layout.Scans
{
    /// <summary>
    /// The gates a view draws, by key.
    /// </summary>
    public interface ILayoutGateCollection<TKey>
    {
    }
}
