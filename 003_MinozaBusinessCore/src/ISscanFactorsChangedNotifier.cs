using System;

namespace Minoza.BusinessCore
{

    /// <summary>
    /// Delivers new S-scan correction factors for each group; the float array is shared with
    /// handlers and is not a private copy for each one.
    /// </summary>
    public interface ISscanFactorsChangedNotifier
    {
        /// <summary>
        /// Occurs when sscan factors are changed.
        /// Recipient should finish his work before return from event handler.
        /// </summary>
        event Action<GroupIdentifier, float[]> SscanFactorsChanged;

        /// <summary>
        /// Nofify subscribers with this groupIdentifier and public sscan factors array
        /// </summary>
        /// <param name="groupIdentifier">Identifier of changed group</param>
        /// <param name="factors">New factors</param>
        void NotifySscanFactorsChanged(GroupIdentifier groupIdentifier, float[] factors);
    }
}
