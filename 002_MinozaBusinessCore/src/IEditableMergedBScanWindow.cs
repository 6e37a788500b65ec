/*
 * Redeclares FirstContextId and LastContextId with setters so internal code can edit the merged
 * B-scan range.
 */
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration;

namespace Minoza.BusinessCore
{
    internal interface IEditableMergedBScanWindow : IMergedBScanWindow, IContextRange
    {
        new int FirstContextId { get; set; }

        new int LastContextId { get; set; }
    }
}
