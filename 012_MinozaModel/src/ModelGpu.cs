using System;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;

namespace Minoza.Model
{
    /// <summary>
    /// The GPU model's view of the business percentage mode and S-scan factors. Both are replaced
    /// when the business dependencies change.
    /// </summary>
    internal sealed class ModelGpu : IModelGpu, IDisposable
    {
        private SscanFactorsInfo _sscanFactorsInfo;

        public INumericProperty<double> PercentageMode { get; private set; }

        public ISscanFactorsInfo SscanFactorsInfo => _sscanFactorsInfo;

        public ModelGpu(INumericProperty<double> percentageMode, ISscanFactorsChangedNotifier sscanFactorsChangedNotifier)
        {
            PercentageMode = percentageMode;
            _sscanFactorsInfo = new SscanFactorsInfo(sscanFactorsChangedNotifier);
        }

        /// <summary>
        /// This method will be used to update the gpu dependencies on Business changes.
        /// </summary>
        /// <param name="percentageMode">The business percentage mode.</param>
        /// <param name="sscanFactorsChangedNotifier">The business notifier for sscan factors change.</param>
        public void UpdateDependencies(INumericProperty<double> percentageMode, ISscanFactorsChangedNotifier sscanFactorsChangedNotifier)
        {
            PercentageMode = percentageMode;
            // The old factors info is unsubscribed before it is replaced, so a stale notifier no
            // longer delivers factors. Pending factors it held are dropped.
            _sscanFactorsInfo?.Dispose();
            _sscanFactorsInfo = new SscanFactorsInfo(sscanFactorsChangedNotifier);
        }

        public void Dispose()
        {
            _sscanFactorsInfo.Dispose();
        }
    }
}
