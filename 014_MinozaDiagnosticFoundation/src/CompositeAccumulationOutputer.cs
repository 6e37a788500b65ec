/*
 * Implements the outputer contract by forwarding each call to every registered outputer in list
 * order. This way one Output call reaches, for example, both a logger and an XML file.
 */
using System.Collections.Generic;

namespace Minoza.DiagnosticFoundation
{
    /// <summary>
    /// Hands every call on to each outputer of the list, in order.
    /// </summary>
    public class CompositeAccumulationOutputer : List<IAccumulationOutputer>, IAccumulationOutputer
    {
        public void Output(Accumulation accumulation)
        {
            // An exception from one member ends the loop, so the members after it get nothing for
            // that call.
            foreach (var outputer in this)
                outputer.Output(accumulation);
        }

        public void Output(List<Accumulation> accumulations)
        {
            foreach (var outputer in this)
                outputer.Output(accumulations);
        }

        public void Output()
        {
            foreach (var outputer in this)
                outputer.Output();
        }

        /// <summary>
        /// Each member stores the duration and computes ratios on the same accumulation objects.
        /// </summary>
        public void SetTotalDuration(double totalDurationSeconds)
        {
            foreach (var outputer in this)
                outputer.SetTotalDuration(totalDurationSeconds);
        }
    }
}
