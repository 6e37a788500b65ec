namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    /// <summary>
    /// The model's multi-element connector as the groups see it: the connector contract and the
    /// group events and notifications shared with the single-element connector.
    /// </summary>
    internal interface IInternalMultiElementConnector : IInternalConnectorBase, IConnector
    {
    }
}
