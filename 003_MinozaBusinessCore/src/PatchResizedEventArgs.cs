/*
 * Carries a new cycle count capacity and new scan start and end values for a patch-resize event.
 */
using System;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Event arguments for PatchResized
    /// </summary>
    public class PatchResizedEventArgs : EventArgs
    {
        public int CycleCountCapacity { get; set; }
        public double NewScanStart { get; set; }
        public double NewScanEnd { get; set; }
    }
}
