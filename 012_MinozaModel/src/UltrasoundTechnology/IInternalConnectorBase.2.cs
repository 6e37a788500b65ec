/*
 * A connector contract with a single step that adjusts its configuration.
 */
namespace Minoza.Model.UltrasoundTechnology
{
    internal interface IInternalConnectorBase
    {
        void AdjustConfiguration();
    }
}
