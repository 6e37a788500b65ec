using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.Specimen;

namespace Minoza.BusinessCore.Pipeline.Configuration
{
    internal class PhasedArrayConfiguration : ConfigurationBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PhasedArrayConfiguration" /> class.
        /// </summary>
        /// <param name="positionsConfiguration">Position configuration</param>
        public PhasedArrayConfiguration(PositionsConfiguration positionsConfiguration)
        {
            PositionsConfiguration = positionsConfiguration;
            // Fixes the discriminator used to tell the configuration kinds apart.
            Type = ConfigurationType.PhasedArray;
        }

        public PositionsConfiguration PositionsConfiguration { get;  }

        public Specimen.Specimen Specimen { get; set; }


    }
}
