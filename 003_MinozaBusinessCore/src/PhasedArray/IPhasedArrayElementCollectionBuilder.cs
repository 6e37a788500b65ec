/*
 * Builds the element list from a primary and a secondary axis layout, using a chosen wiring axis.
 */
using System.Collections.Generic;
using BaseUtil.Net.Value;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayElementCollectionBuilder
    {
        IChoiceValue<WiringAxis> WiringAxis { get; }

        void Reset();

        List<PhasedArrayElement> BuildResult(IPhasedArrayAxisLayout primaryAxis, IPhasedArrayAxisLayout secondaryAxis);
    }
}
