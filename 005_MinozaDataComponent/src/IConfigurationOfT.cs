namespace Minoza.DataComponent
{
   /// <summary>
   /// A pipeline stage configuration that can be validated, described and cloned as its own type.
   /// </summary>
   public interface IConfiguration<T> : IConfiguration, ICloneable<T>
   {
   }
}
