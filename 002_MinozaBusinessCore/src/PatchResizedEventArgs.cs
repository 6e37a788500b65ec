/*
 * Carries the cycle capacity and the new scan start and end of a resized patch.
 */
using System;

namespace Minoza.BusinessCore
{
    public class PatchResizedEventArgs : EventArgs
    {
        public int CycleCountCapacity { get; set; }

        public double NewScanStart { get; set; }

        public double NewScanEnd { get; set; }
    }
}
