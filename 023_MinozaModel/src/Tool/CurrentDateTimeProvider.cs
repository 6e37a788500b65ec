/*
 * Returns the local wall-clock time, read fresh on each access.
 */
using Minoza.Model.Tool.GlobalWrapper;
using System;

namespace Minoza.Model.Tool
{
    public class CurrentDateTimeProvider : IDateTimeProvider
    {
        public DateTime DateTime => DateTime.Now;
    }
}
