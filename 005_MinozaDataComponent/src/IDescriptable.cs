/*
 * Produces a serializable description of an object; IDataSource and IConfiguration build on it.
 */
namespace Minoza.DataComponent
{
   public interface IDescriptable
   {
      ISerializableDescription GetDescription ();
   }
}
