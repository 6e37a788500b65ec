namespace Minoza.DataComponent
{
   public enum AcquisitionUnitErrorCode
   {
      NoError,
      GenericError,
      AcquisitionUnitRemoved,
      /// <summary>
      /// Signals that the hardware stopped responding, for example after power loss.
      /// </summary>
      DeviceLost    // From hardware if board is Power off for instance
   }
}
