using System;
using Minoza.Model.Data;
using Minoza.Model.Position;

namespace Minoza.Model.Extensions
{
    internal static class CursorUsageExtensions
    {
        /// <summary>
        /// Cursor usages with no matching position type throw NotSupportedException.
        /// </summary>
        public static PositionType GetPositionType(this CursorUsage cursorUsage)
        {
            switch (cursorUsage)
            {
                case CursorUsage.Signal: 
                    return PositionType.Echo;
                case CursorUsage.Position: 
                    return PositionType.Target;
                case CursorUsage.Step: 
                    return PositionType.Step;
                default:
                    throw new NotSupportedException($"Invalid or unsupported cursor usage '{cursorUsage}'.");
            }
        }
    }
}
