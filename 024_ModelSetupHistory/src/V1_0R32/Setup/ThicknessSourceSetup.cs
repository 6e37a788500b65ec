/*
 * Describes a thickness source as two sets, first and second, of optional gate ID, event type and
 * peak type. It offers value equality over all six fields, a hash over the same six and a copying
 * Clone.
 */
using ModelSetupHistory.V1_0R32.Setup.Enums;

namespace ModelSetupHistory.V1_0R32.Setup
{
   public class ThicknessSourceSetup
   {
      public GateID?       FirstGateId;
      public GateEventType?   FirstEventType;
      public GatePeakType? FirstPeakType;
      public GateID?       SecondGateId;
      public GateEventType?   SecondEventType;
      public GatePeakType? SecondPeakType;

      public bool Equals(ThicknessSourceSetup other)
      {
         if(other == null)
         {
            return false;
         }

         if(ReferenceEquals(this, other))
         {
            return true;
         }

         // Lifted == on nullable values treats two nulls as equal and a null against any value as
         // unequal, so an unset field matches only another unset field.
         return FirstGateId == other.FirstGateId && 
                FirstEventType == other.FirstEventType && 
                FirstPeakType == other.FirstPeakType && 
                SecondGateId == other.SecondGateId && 
                SecondPeakType == other.SecondPeakType && 
                SecondEventType == other.SecondEventType;
      }

      public override bool Equals(object obj)
      {
         return Equals(obj as ThicknessSourceSetup);
      }

      public override int GetHashCode()
      {
         unchecked
         {
            int hash = 17;
            // A nullable with no value hashes to 0, so with FirstGateId null the first step gives
            // 17 * 31 + 0 = 527; unchecked lets later multiplications by 31 wrap instead of
            // throwing.
            hash = hash * 31 + FirstGateId.GetHashCode();
            hash = hash * 31 + FirstEventType.GetHashCode();
            hash = hash * 31 + FirstPeakType.GetHashCode();
            hash = hash * 31 + SecondGateId.GetHashCode();
            hash = hash * 31 + SecondEventType.GetHashCode();
            hash = hash * 31 + SecondPeakType.GetHashCode();
            return hash;
         }
      }

      public ThicknessSourceSetup Clone()
      {
         // All six nullable fields are copied as they are, one by one, into a new instance.
         return new ThicknessSourceSetup
         {
            FirstGateId    = FirstGateId,
            FirstEventType = FirstEventType,
            FirstPeakType  = FirstPeakType,
            SecondGateId   = SecondGateId,
            SecondPeakType = SecondPeakType,
            SecondEventType = SecondEventType
         };
      }
   }
}
