/*
 * Status dataset: a property-less bitfield value type, its Dimension axes and a path string.
 */
using Minoza.Domain.Setup.DataEncoding;
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group
{
    public class Status
    {
        public DataValueBitfield dataValue { get; set; }
        public List<Dimension> dimensions { get; set; }
        public string path { get; set; }
    }
}
