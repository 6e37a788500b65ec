/*
 * Gain curve held as a list of GainMapPoint entries.
 */
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group
{
    public class GainMap
    {
        public List<GainMapPoint> points { get; set; }
    }
}
