/*
 * Maps a cursor usage to the matching position type: Measure, Reference or Data. Any other value
 * throws NotSupportedException.
 */
using System;
using Minoza.Model.Data;
using Minoza.Model.Position;

namespace Minoza.Model.Extensions
{
    internal static class CursorUsageExtensions
    {
        public static PositionType GetPositionType(this CursorUsage cursorUsage)
        {
            switch (cursorUsage)
            {
                case CursorUsage.Measure: 
                    return PositionType.Measure;
                case CursorUsage.Reference: 
                    return PositionType.Reference;
                case CursorUsage.Data: 
                    return PositionType.Data;
                default:
                    throw new NotSupportedException($"Invalid or unsupported cursor usage '{cursorUsage}'.");
            }
        }
    }
}
