/*
 * Keeps the phased-array configuration most recently found by the base class's configuration
 * matching, so that derived converters can read it; a configuration of any other type is stored as
 * null.
 */
using Minoza.BusinessCore.Pipeline.Configuration;


namespace Minoza.BusinessCore.Data.Process
{
    internal abstract class PhasedArrayConventionalCycleConverterBase : CycleConverterBase
    {
        protected PhasedArrayConfiguration LastMatchedConfiguration { get; private set; }

        protected override void InitializeFoundConfiguration(ConfigurationBase configurationBase)
        {
            var configuration = configurationBase as PhasedArrayConfiguration;
            LastMatchedConfiguration = configuration;
        }
    }
}
