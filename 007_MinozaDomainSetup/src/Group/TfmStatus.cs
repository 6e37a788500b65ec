/*
 * Tfm status dataset: a property-less bitfield value type, a path string and Dimension axes.
 */
using Minoza.Domain.Setup.DataEncoding;
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group
{
    public class TfmStatus
    {
        public DataValueBitfieldTfm dataValue { get; set; }
        public string path { get; set; }
        public List<Dimension> dimensions { get; set; }
    }
}
