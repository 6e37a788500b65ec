using SetupHistoryConverter;
using Color = BaseUtil.Net.Value.Presentation.Color;

namespace ModelSetupHistory.V1_0R33.Setup.Layout
{
    /// <summary>
    /// Color here is BaseUtil.Net.Value.Presentation.Color, chosen by the alias over
    /// SetupHistoryConverter.Color.
    /// </summary>
    public class LayoutItemGrid
    {
        public bool ShowGrid;
        public Color Color;
    }
}
