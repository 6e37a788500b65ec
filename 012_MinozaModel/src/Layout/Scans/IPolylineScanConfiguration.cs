 /*
  * Extends a scan configuration with the group it targets and two boolean value properties for
  * showing cursors and cursor values.
  */
 using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Layout.Scans
{
    internal interface IPolylineScanConfiguration : IScanConfiguration
    {
        IInternalGroup TargetGroup { get; }

        IValueProperty<bool> ShowCursors { get; }
        IValueProperty<bool> ShowCursorValues { get; }
    }
}
