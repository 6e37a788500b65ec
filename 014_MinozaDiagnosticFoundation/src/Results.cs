/*
 * Holds comparison results for one named object: a list of four-part tuples and formatted detail
 * text. MergeResults appends another Results' entries and details only when both name the same
 * object.
 */
using System;
using System.Collections.Generic;

namespace Minoza.DiagnosticFoundation
{
    public class Results : IResults
    {
        public string NameOfObjectToCompare { get; set; }
        public List<Tuple<string, bool, object, object>> ResultList { get; }
        public string FormatedDetails { get; set; }

        public Results(string nameOfParameterToCompare)
        {
            ResultList = new List<Tuple<string, bool, object, object>>();
            NameOfObjectToCompare = nameOfParameterToCompare;
            FormatedDetails = "";
        }

        public void MergeResults(Results results)
        {
            // Names are compared by value. A mismatch throws and leaves this instance unchanged.
            if (results.NameOfObjectToCompare != NameOfObjectToCompare)
            {
                throw new ArgumentException("It is not possible to merge results for two differents object to compare.");
            }

            this.FormatedDetails += results.FormatedDetails;
            ResultList.AddRange(results.ResultList);
        }
    }
}
