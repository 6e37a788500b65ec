/*
 * Extends a surface scan for C-scans with a data source index, a read-only inspection type, and
 * queries for axis inversion, scan axis orientation and whether the scan belongs to a UT group.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Inspection;

namespace Minoza.Model.Layout.Scans
{
    public interface ICScan : ISurfaceScan
    {
        event System.Action VerticalAxisInversionChanged;
        int DataSourceIndex { get; }
        IReadOnlyValueProperty<InspectionType> InspectionType { get; }

        bool IsVerticalAxisInverted();

        bool IsHorizontalAxisInverted();

        bool IsScanAxisHorizontal();

        bool IsUtGroup();
    }
}
