namespace Minoza.Model.Tool
{
    /// <summary>
    /// An observer for tracking and reacting to changed formation visualizations.
    /// </summary>
    public interface IFormationVisualizationObserver
    {
        /// <summary>
        /// Asks the observer to react to the current formation visualization.
        /// </summary>
        void Update();
    }
}
