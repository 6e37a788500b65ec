using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// The size of a layout node along one axis: its share of the parent's size and its limits in
    /// pixels, and the size it got on screen.
    /// </summary>
    public interface IDimension
    {
        float LayoutProportion { get; set; }

        int MinimumPixels { get; set; }

        int MaximumPixels { get; set; }

        IValueProperty<int> RealSizePixels { get; }

        /// <summary>
        /// Whether the node shares its ruler with its neighbours along this axis.
        /// </summary>
        bool HasSharedRuler { get; set; }
    }
}
