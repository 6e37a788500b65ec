/*
 * Plain settings for one cursor: its type, whether it is shown, and its value.
 */
using ModelSetupHistory.V1_0R32.Setup.Enums;

namespace ModelSetupHistory.V1_0R32.Setup.Layout
{
   public class LayoutItemCursor
   {
      public CursorType  Type;
      public bool  Show;
      public double  Value;
   }
}
