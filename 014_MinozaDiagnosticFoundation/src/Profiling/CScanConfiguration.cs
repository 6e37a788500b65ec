/*
 * Holds the C-scan gate count, which defaults to 0, with a check that throws unless the count is
 * between 0 and 3 inclusive, and a short text summary.
 */
using System;

namespace Minoza.DiagnosticFoundation.Profiling
{
    public class CScanConfiguration
    {
        public int GateQuantity { get; set;  }

        private const string DescriptionFormat = "CScans : {0} gates";

        public CScanConfiguration()
        {
            GateQuantity = 0;
        }

        public void Validate()
        {
            if( GateQuantity < 0 | GateQuantity > 3 )
                throw new ArgumentOutOfRangeException("CScan gate quantity must be within 0 and 3.");
        }

        public override string ToString()
        {
            return String.Format(DescriptionFormat, GateQuantity);
        }
    }
}
