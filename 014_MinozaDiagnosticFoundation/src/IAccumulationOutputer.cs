/*
 * Declares an output target for Accumulation records, taking one, a list or none, and a duration
 * in seconds.
 */
using System.Collections.Generic;

namespace Minoza.DiagnosticFoundation
{
   public interface IAccumulationOutputer
   {
      void Output(Accumulation accumulation);            
      void Output(List<Accumulation> accumulations);
      void Output();

      void SetTotalDuration(double totalDurationSeconds);
   }
}
