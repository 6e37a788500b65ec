using System.Xml.Serialization;
using Minoza.DataComponent.ProcessConfiguration.Shared;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Base class given default capabilities to an Minoza.DataAbstraction.ProcessConfiguration.IOutputConfiguration
    /// </summary>
    public abstract class DataDestinationConfigurationBase : ClearableBase
    {
        /// <summary>
        /// Returns if this configuration has a destination, true for no destination, else false
        /// </summary>
        [XmlIgnore]
        public bool DeadEndOutput => DataDestination == null;

        /// <summary>
        /// Gets the destination (hardware/module) for the module processing result
        /// </summary>
        public abstract IDataDestination DataDestination { get; }
    }
}
