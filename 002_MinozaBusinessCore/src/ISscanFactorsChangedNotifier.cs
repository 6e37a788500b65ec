/*
 * An event and a notify method that carry a group identifier with its changed S-scan factor array.
 */
using System;

namespace Minoza.BusinessCore
{
    public interface ISscanFactorsChangedNotifier
    {
        event Action<GroupIdentifier, float[]> SscanFactorsChanged;

        void NotifySscanFactorsChanged(GroupIdentifier groupIdentifier, float[] factors);
    }
}
