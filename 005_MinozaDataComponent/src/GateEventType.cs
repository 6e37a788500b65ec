namespace Minoza.DataComponent
{
   /// <summary>
   /// Identify what kind of event is produced by the gate. 
   /// </summary>
   public enum GateEventType
   {
      /// <summary>
      /// Whether the gate event was a threshold crossing or a peak.
      /// </summary>
      Crossing,
      Peak,
      Fwp,
      Absolute
   }
}
