/*
 * Extends the public conventional technology with its internal single-element connector and the
 * business-core technology behind it. It also has a hook for group quantity changes.
 */
using Minoza.BusinessCore.Conventional;

namespace Minoza.Model.UltrasoundTechnology.SingleElement
{
    internal interface IInternalConventionalTechnology : IConventionalTechnology
    {
        IInternalSingleElementConnector InternalConnector { get; }

        Minoza.BusinessCore.Conventional.IConventionalTechnology BusinessTechnology { get; }

        void OnGroupQuantityChanged();
    }
}
