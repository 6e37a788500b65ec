/*
 * Internal writable view of the scan deck configuration that re-declares two properties with
 * setters.
 */
using Minoza.Model.Inspection;

namespace Minoza.BusinessCore.Mechanical
{
    interface IEditableScanDeckConfiguration : IScanDeckConfiguration
    {
        new float IndexStep { get; set; }
        new float StepWindow { get; set; }
    }
}
