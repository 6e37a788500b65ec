/*
 * Lists the scan kinds, among them four total focusing method variants, a scan plan, an envelope,
 * custom and readings.
 */
using BaseUtil;
using Minoza.Model.Inspection;

namespace Minoza.Model.Layout
{
    public enum ScanType
    {
        A,
        C,
        S,
        TotalFocusingMethodA,
        TotalFocusingMethodEnd,
        TotalFocusingMethodTop,
        TotalFocusingMethodSide,
        ScanPlan,
        Envelope,
        Custom,
        Readings,
        B
    }
}
