/*
 * An enabled flag and the list of time and gain Point entries.
 */
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group
{
    public class Tcg
    {
        public bool enabled { get; set; }
        public List<Point> points { get; set; }
    }
}
