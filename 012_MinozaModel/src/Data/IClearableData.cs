/*
 * Lets an object discard its data; IBusinessPipelineConfigurator.AddClearable registers such
 * objects.
 */
namespace Minoza.Model.Data
{
    internal interface IClearableData
    {
        void ClearData();
    }
}
