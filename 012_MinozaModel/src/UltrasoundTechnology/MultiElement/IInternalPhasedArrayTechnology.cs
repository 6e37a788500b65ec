/*
 * Extends the public phased-array technology with internal access to its multi-element connector,
 * its single-element connector and the business-core technology behind it. It also has
 * OnGroupQuantityChanged, which signals a change in the group quantity.
 */
using Minoza.BusinessCore.PhasedArray;

namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    internal interface IInternalPhasedArrayTechnology : IPhasedArrayTechnology
    {
        IInternalMultiElementConnector InternalMultiElementConnector { get; }

        SingleElement.IInternalSingleElementConnector InternalSingleElementConnector { get; }

        Minoza.BusinessCore.PhasedArray.IPhasedArrayTechnology BusinessTechnology { get; }

        void OnGroupQuantityChanged();
    }
}
