/*
 * Choice of data source: Normal, Highest, Thinnest, AllLaws, APercentMax, MinimumThickness or
 * MaximumThickness.
 */
using System;

namespace UltrasoundFoundation
{
    [Obsolete("Should be moved to specific components")]
    public enum DataSourceType
    {
        Normal,
        Highest,
        Thinnest,
        AllLaws,
        APercentMax,
        MinimumThickness,
        MaximumThickness
    }
}
