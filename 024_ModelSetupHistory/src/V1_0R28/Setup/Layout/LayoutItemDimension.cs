using ModelSetupHistory.V1_0R28.Setup.Enums;
using ModelSetupHistory.V1_0R28.Setup.Layout.NodeDefinitions;
using ModelSetupHistory.V1_0R28.Setup.Layout.Scan.Descriptors;

namespace ModelSetupHistory.V1_0R28.Setup.Layout
{
    /// <summary>
    /// Sizing for one layout node: a proportional share, pixel limits and a real pixel size.
    /// IsMultiLastNode marks a dimension whose node may be fixed or proportional.
    /// </summary>
    public class LayoutItemDimension
    {
        /// <summary>
        ///     Get/sets a value that represents PSE % proportion
        /// </summary>
        public double LayoutProportion { get; set; }

        /// <summary>
        ///     Get/sets a value that represents PSE pixel minimum
        /// </summary>
        public int MinimumPixels { get; set; }

        /// <summary>
        ///     Get/sets a value that represents PSE pixel maximum
        /// </summary>
        public int MaximumPixels { get; set; }

        /// <summary>
        ///     Get/sets a value that represents pixel size
        /// </summary>
        public int RealSizePixels { get; set; }

        /// <summary>
        ///     Indicates whether the Layout item dimension is the last node dimension in the Layout item.
        ///     This means that the last dimension is connected to a multi type node which can have either a fixed or
        ///     proportional size.
        /// </summary>
        public bool IsMultiLastNode { get; set; }
    }
}
