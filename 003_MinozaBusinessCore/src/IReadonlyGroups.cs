namespace Minoza.BusinessCore
{
    using BaseUtil.Net.Collections;
    using Minoza.Model.UltrasoundTechnology;
    using System.Collections.Generic;

    /// <summary>
    /// Read only collection of context groups.
    /// This interface is used to give access to group collection in a context where it's not possible to reference IBusinessCore.
    /// </summary>
    public interface IReadonlyGroups : IObservableReadOnlyList<IContextGroup>
    {
        /// <summary>
        /// Check if any group with the same instrument channels (check only of a single ConnectorIdentifier) as in the <paramref name="connectorIdentifier"/> and that is calibrated for DGS measurement
        /// </summary>
        /// <param name="connectorIdentifier">
        /// The connector identifier that defines the instrument channels (only the first ChannelId will be used for the compare to not cover the UT files with more than 2 Channels, e.g. SDK:PR270 that has 4 Channels)
        /// that shall be used to identify if you are looking for also the Color group match with <paramref name="connectorIdentifier"/>.
        /// This connectorIdentifier shall define the channels used for DGS signal averaging
        /// </param>
        /// <returns>True if there is a DGS calibrated group similar to connectorIdentifier</returns>
        bool HasDgsCalibratedGroup(ConnectorIdentifier connectorIdentifier);

        /// <summary>
        /// Check if any group <paramref name="connectorIdentifiers"/> includes connectorIdentifier and group that is calibrated for DGS measurement 
        /// </summary>
        /// <param name="connectorIdentifiers">
        /// The enumeration of connector identifiers that defines the instrument channels (only the first ChannelId will be used for the compare to not cover the UT files with more than 2 Channels, e.g. SDK:PR270 that has 4 Channels)
        /// that shall be used to identify if you are looking for also the Color group match with <paramref name="connectorIdentifiers"/>.
        /// This connectorIdentifier shall define the channels used for DGS signal averaging
        /// </param>
        /// <returns>True if there is a DGS calibrated group similar to connectorIdentifier</returns>
        bool HasDgsCalibratedGroup(IEnumerable<ConnectorIdentifier> connectorIdentifiers);
    }
}
