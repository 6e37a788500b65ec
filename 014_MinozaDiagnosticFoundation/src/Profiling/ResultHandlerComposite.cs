/*
 * A list of result handlers that is itself a handler, forwarding each result to its members in
 * insertion order.
 */
using System;
using System.Collections.Generic;

namespace Minoza.DiagnosticFoundation.Profiling
{
    //Composite resultHandler : like a list.
    internal class ResultHandlerComposite : List<IResultHandler>, IResultHandler
    {
        public void HandleResult(IScenario scenario, TimeSpan profilingDuration)
        {
            // A handler that throws stops the ones after it from receiving this result.
            foreach (IResultHandler handler in this)
            {
                handler.HandleResult(scenario, profilingDuration);
            }
        }
    }
}
