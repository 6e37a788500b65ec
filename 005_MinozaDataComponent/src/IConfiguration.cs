namespace Minoza.DataComponent
{
   /// <summary>
   /// Interface for configuration. It doesn't have any attribute because attributes are not inherited.
   /// Recommendation for the class implementing IConfigurable : 
   /// Mark class with [DataContract]
   /// Mark properties with [DataMember( Order = 1 )]
   /// </summary>
   public interface IConfiguration : IDescriptable
   {
      /// <summary>
      /// Checks the configuration's values.
      /// </summary>
      void Validate ();
   }
}
