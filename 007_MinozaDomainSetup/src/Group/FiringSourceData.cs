/*
 * Firing source dataset: a path string, a value range with its unit, and its Dimension axes.
 */
using Minoza.Domain.Setup.DataEncoding;
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group
{
    public class FiringSourceData
    {
        public string path { get; set; }
        public DataValue dataValue { get; set; }
        public List<Dimension> dimensions { get; set; }
    }
}
