using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model {
    /// <summary>
    /// GPU-related model data: a percentage mode value and S-scan factor info.
    /// </summary>
    public interface IModelGpu {
        INumericProperty<double> PercentageMode { get; }
        ISscanFactorsInfo SscanFactorsInfo { get; }
    }
}
