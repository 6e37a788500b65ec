namespace Minoza.DataComponent
{
   /// <summary>
   /// Hardware limits used by the acquisition system.
   /// </summary>
   public static class AcquisitionLimits
   {
      public static class X3
      {
         /// <summary>
         /// Limit returned as MaxThroughput for this hardware family, in the unit used by
         /// IAcquisitionConfiguration.
         /// </summary>
         public const uint MaxThroughput = 62914560;
      }

      public static class X4
      {
         public const uint MaxThroughput = 629145600;
      }
   }
}
