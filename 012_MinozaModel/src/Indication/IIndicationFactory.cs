/*
 * Creates indications from an identifier, optionally tied to a group identifier.
 */
namespace Minoza.Model.Indication
{
    internal interface IIndicationFactory
    {
        Indication Create(IndicationIdentifier id);
        Indication Create(IndicationIdentifier id, uint groupIdentifier);
    }
}
