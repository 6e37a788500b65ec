using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Axes;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// How a grid is drawn along one axis of a view: over the axis from Start to End, with its
    /// inner lines and its boundary lines.
    /// </summary>
    public class AxisGridDefinition
    {
        public IAxis AxisReference { get; set; }

        public INumericProperty<double> Start { get; set; }

        public INumericProperty<double> End { get; set; }

        public LineStyle LineStyle { get; set; }

        public LineStyle BoundaryLineStyle { get; set; }

        /// <summary>
        /// The number of grid cells along the axis.
        /// </summary>
        public INumericProperty<int> CellQuantity { get; set; }
    }
}
