using Minoza.BusinessCore.FullMatrixCapture;
using System.Collections.Generic;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Role of converting external API's context identifier to internal the business-core's one.
    /// </summary>
    public interface IContextIdConverter
    {
        /// <summary>
        /// Converts the business core's context identifier to the one being used in all the data-layer data.
        /// Meaning all the A-Scan data produced as the result of an acquisition.
        /// </summary>
        /// <param name="contextIdentifier">ContextIdentifier to convert</param>
        /// <returns>The context identifier as used in UI.</returns>
        uint ToDataComponent(ContextIdentifier contextIdentifier);

        /// <summary>
        /// Converts the business core's context index to the one being used in the knowledge referential of <see cref="IDataAreaDefinitions"/>.
        /// </summary>
        uint ToDataComponent(IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, uint contextId);

        /// <summary>
        /// Converts the business core's context index to the one being used in the knowledge referential of <see cref="IDataAreaDefinitions"/>.
        /// </summary>
        uint ToDataComponent(ITotalFocusingMethodContextGroup totalFocusingMethodContextGroup,uint contextId);

        /// <summary>
        /// Converts the business core's context index to the one being used in the knowledge referential of <see cref="IDataAreaDefinitions"/>.
        /// </summary>
        uint ToDataComponent(uint groupId, uint contextId);

        /// <summary>
        /// Converts the conext identifier used to identify the data in the <see cref="IDataAreaDefinitions"/> to the one being displayed by UI.
        /// </summary>
        /// <param name="contextIdentifier">The context identifier</param>
        /// <returns>The ContextIndentifier converted </returns>
        ContextIdentifier FromDataComponent(uint contextIdentifier);

        /// <summary>
        /// Gives the list of context indexes for a given group.
        /// </summary>
        List<uint> GetContextsIndexes(GroupIdentifier groupIdentifier);
    }
}
