/*
 * A global patch that exposes its business patch and a playback data area; here BusinessPatch
 * aliases the DataArea IPatch type, and new hides the inherited property.
 */
using BusinessPatch = Minoza.BusinessCore.DataArea.IPatch;

namespace Minoza.Model.Inspection
{
    internal interface IInternalGlobalPatch : IInternalPatch, IPatch, IGlobalPatch
    {
        new BusinessPatch BusinessPatch { get; }

        BusinessCore.IDataAreaWithPlayback BusinessDataAreaWithPlayback { get; }
    }
}
