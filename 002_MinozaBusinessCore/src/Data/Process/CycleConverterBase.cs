using Minoza.DataComponent;
using Minoza.BusinessCore.Pipeline.Configuration;


namespace Minoza.BusinessCore.Data.Process
{
    /// <summary>
    /// This is the base for per-cycle converters; Convert returns false to stop the whole
    /// conversion chain for that cycle.
    /// </summary>
    internal abstract class CycleConverterBase : IDataComponentToBusinessCycleConverter
    {
        public abstract bool Convert(ICycleData dataLayerCycle, BusinessCycleData businessCycleData);

        protected abstract void InitializeFoundConfiguration(ConfigurationBase configurationBase);
    }
}
