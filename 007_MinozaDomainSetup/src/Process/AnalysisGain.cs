/*
 * A list of gain values, held by Process as analysisBeamGain.
 */
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Process
{
    public class AnalysisGain
    {
        public List<double> gains { get; set; }
    }
}
