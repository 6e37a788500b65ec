/*
 * Describes a custom view by its id and name and whether it shows readings.
 */
using System;

namespace Minoza.Model.Setup.Layout.Scan.Descriptors
{
    public class LayoutCustomScanDescriptor
    {
        public Boolean ShowReadings;

        public int ScanID;

        public string Name;
    }
}
