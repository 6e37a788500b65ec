/*
 * A pipeline data destination that feeds each written cycle into a shared AcquisitionStatistics.
 * It keeps no data of its own, so Dispose and ClearData have nothing to release. It describes
 * itself only by a fixed name.
 */
using Minoza.DataComponent;
using Minoza.DataComponent.Diagnostic;
using Minoza.DataComponent.GraphTheory;

namespace Minoza.BusinessCore.Pipeline
{
    internal class StatisticsOutput : IWritableDataDestination
    {
        private readonly AcquisitionStatistics _statistics;

        public StatisticsOutput(AcquisitionStatistics statisticsDestination)
        {
            _statistics = statisticsDestination;
        }

        public bool NeedNormalizedData => false;

        public void Dispose()
        {
            // Nothing to do
        }

        public void WriteTo(ICycleData cycleData)
        {
            // The loss check runs before the count is incremented, so the checker sees each cycle
            // once per write, in arrival order.
            _statistics.DataLostChecker.Check(cycleData);
            _statistics.ProcessedQuantity++;
        }

        public void ClearData()
        {
            // Nothing to clear
        }

        public ISerializableDescription GetDescription()
        {
            return new SerializableDescription("StatisticsOutput");
        }

        public IDirectedGraph<PipelineNode> GetTreeStructure()
        {
            // This destination reports no tree structure, so callers get null here.
            return null;
        }
    }
}
