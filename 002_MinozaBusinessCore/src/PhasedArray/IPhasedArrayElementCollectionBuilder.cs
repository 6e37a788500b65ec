/*
 * Builds the element list from a primary and a secondary axis layout, using the wiring axis chosen
 * on the builder.
 */
using BaseUtil.Net.Value;
using Minoza.Model.Probe;
using System.Collections.Generic;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayElementCollectionBuilder
    {
        IChoiceValue<WiringAxis> WiringAxis { get; }

        void Reset();
        List<PhasedArrayElement> BuildResult(IPhasedArrayAxisLayout primaryAxis, IPhasedArrayAxisLayout secondaryAxis);
    }
}
