namespace Minoza.Model.Display
{
    /// <summary>
    /// Formation visualization kinds, as reported by IFormationVisualization.CurrentType.
    /// </summary>
    public enum VisualizationType
    {
        PhasedArrayConventional,
        TotalFocusingMethod,
    }
}
