using System.Collections.Generic;

namespace Minoza.DataComponent
{
   /// <summary>
   /// Position collection that can enumerate forward or in reverse, with a flag choosing the
   /// default direction.
   /// </summary>
   public interface IBidirectionalPositionCollection : IPositionCollection
   {
      bool DefaultEnumeratorIsReversed { get; set; }

      IEnumerator<Position> GetForwardEnumerator ();
      IEnumerator<Position> GetReverseEnumerator ();
   }
}
