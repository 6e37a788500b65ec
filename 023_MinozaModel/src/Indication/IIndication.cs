using System.Collections.Generic;

namespace Minoza.Model.Indication
{
    /// <summary>
    /// One indication recorded on the data: its identifier, the group it was taken on and the
    /// readings recorded with it.
    /// </summary>
    public interface IIndication
    {
        IndicationIdentifier Identifier { get; }

        IGroupInformation GroupInformation { get; }

        IReadOnlyList<IIndicationEntry> Entries { get; }
    }
}
