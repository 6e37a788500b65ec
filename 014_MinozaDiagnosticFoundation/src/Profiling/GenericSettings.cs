/*
 * Holds the general run inputs (rate, context count, part thickness, expected data count) with
 * their defaults. Validate throws at the first bad value, and ToString gives a two-line summary of
 * the inputs and the expected output count.
 */
using System;

namespace Minoza.DiagnosticFoundation.Profiling
{
    public class GenericSettings
    {
        public int ProfilingTimeSeconds { get; set; }

        public int ExpectedDataCount { get; set; }

        public int RateHz { get; set;  }
        
        public int ContextQuantity { get; set; }

        public double PartThicknessMillimeter { get; set; }
        
        private const string DescriptionFormat = "Inputs : {0} Hz, {1} context(s), part thickness of {2} mm\r\nOutputs : Expected sampled cycle count {3}";

        public GenericSettings()
        {
            ExpectedDataCount = 1;
            RateHz = int.MaxValue; //arbitrary high number
            ContextQuantity = 1;
            PartThicknessMillimeter = 250.0; //arbitrary number
        }

        public void Validate()
        {
            if( RateHz <= 0 )
                throw new ArgumentOutOfRangeException("Rate must be greater than 0.");
            // An expected data count of zero passes, since only negatives are rejected. The
            // context quantity must be 1 to 512 inclusive.
            if (ExpectedDataCount < 0)
                throw new ArgumentOutOfRangeException("Expected data count must be greater than 0.");
            if( ContextQuantity < 1 | ContextQuantity > 512)
                throw new ArgumentOutOfRangeException("Context quantity must be withing 1 and 512.");
            if( PartThicknessMillimeter <= 0.0 )
                throw new ArgumentOutOfRangeException("Null or negative part thickness is not supported.");
        }

        public override string ToString()
        {
            // The arguments follow the format's order: rate, contexts, thickness, then expected
            // count.
            return String.Format(DescriptionFormat, RateHz, ContextQuantity, PartThicknessMillimeter, ExpectedDataCount);
        }
    }
}
