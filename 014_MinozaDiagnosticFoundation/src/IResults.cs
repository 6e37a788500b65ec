/*
 * Results for one named object: a list of four-part tuples plus a formatted details string.
 */
using System;
using System.Collections.Generic;

namespace Minoza.DiagnosticFoundation
{
    public interface IResults
    {
        string NameOfObjectToCompare { get; }
        List<Tuple<string, bool, object, object>> ResultList { get; }
        string FormatedDetails { get; }
    }
}
