/*
 * Points an output configuration at a writable hardware or module destination; the overridden
 * DataDestination returns WritableDataDestination, which may be null.
 */
using System.Xml.Serialization;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Configuration type to write data to an existing hardware/module 
    /// </summary>
    public class WritableDataDestinationConfiguration: OutputConfiguration
    {
        /// <summary>
        /// Both properties are left out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public override IDataDestination DataDestination => WritableDataDestination;

        [XmlIgnore]
        public IWritableDataDestination WritableDataDestination { get; set; }

        public WritableDataDestinationConfiguration( IWritableDataDestination dataDestination = null )
        {
            WritableDataDestination = dataDestination;
        }
    }
}
