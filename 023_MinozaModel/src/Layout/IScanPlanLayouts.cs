namespace Minoza.Model.Layout
{
    /// <summary>
    /// The layouts of the scan plan views.
    /// </summary>
    public interface IScanPlanLayouts
    {
    }
}
