namespace Minoza.Model.Layout
{
    /// <summary>
    /// What a layout area holds: a scan of the model, or a custom view.
    /// </summary>
    public enum AreaType
    {
        Scan,
        CustomScan
    }
}
