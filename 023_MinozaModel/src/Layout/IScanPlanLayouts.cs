using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// The layouts of the scan plan views.
    /// </summary>
    public interface IScanPlanLayouts
    {
        /// <summary> Current layout. </summary>
        ILayout CurrentLayout { get; }

        /// <summary>
        /// Whether to display only the focal law of the current group of the group probe.
        /// </summary>
        IValueProperty<bool> IsGroupProbeVisualizationModeCurrent { get; }

        /// <summary>
        /// Creates the layout of the scene type; the previous layout is disposed.
        /// </summary>
        ILayout CreateLayout(SceneType sceneType);

        /// <summary> Reset zoom of current layout. </summary>
        void ResetZoom();

        /// <summary> Set the zooming mode for the current layout.</summary>
        void SetEnableZoomingMode(bool enableZoomingMode);

        void DisposeLayout();
    }
}
