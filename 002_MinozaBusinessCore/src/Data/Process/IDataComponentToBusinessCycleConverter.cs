using Minoza.DataComponent;

namespace Minoza.BusinessCore.Data.Process
{
    /// <summary>
    /// Convert a cycle from a datalayer cycle data to a businesData cycledata
    /// </summary>
    internal interface IDataComponentToBusinessCycleConverter
    {
        /// <summary>
        /// Convert a datalayer cycle to a businessDataCycle
        /// </summary>
        /// <param name="dataLayerCycle">note that this method is not going to check if the received dataLayerCycle is null or not, this is the job of the caller to verify it before using this method</param>
        bool Convert(ICycleData dataLayerCycle, BusinessCycleData businessCycleData);
    }
}
