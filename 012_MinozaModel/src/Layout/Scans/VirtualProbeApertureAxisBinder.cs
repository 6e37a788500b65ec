/*
 * Binds an axis to a context collection so that it steps through the contexts. The start is a
 * read-only 1, and the range follows the number of contexts minus one.
 */
namespace Minoza.Model.Layout.Scans
{
  using BaseUtil.Net.Value;
  using Minoza.Model.Layout.Axes;
  using Minoza.Model.UltrasoundTechnology;
  
  internal class VirtualProbeApertureAxisBinder : ContextAxisBinder
  {
    private double _contextQuantity = 0;

    public VirtualProbeApertureAxisBinder(IInternalAxis axisToBind, IContextCollection contextCollection) : base(axisToBind, contextCollection)
    {}

    protected override void UpdateContextCollection(IContextCollection contextCollection)
    {
      // Refreshed each time this override is called, so the range always uses the latest count.
      _contextQuantity = contextCollection.Count;
    }

    protected override BoundedValue<double> CreateStartValue(BaseUtil.Net.Value.Builder.BoundedValueBuilder<double> builder)
    {
      return builder.Reset()
        .SetReadOnly(true)
        .SetFixedResolution(1)
        .SetUnlimitedBoundary()
        .SetValue(1).BuildResult("VirtualProbeApertureAxisBinder_Start");
    }

    protected override BoundedValue<double> CreateRangeValue(BaseUtil.Net.Value.Builder.BoundedValueBuilder<double> builder)
    {
      return builder.Reset()
        .SetReadOnly(true)
        .SetFixedResolution(1)
        .SetUnlimitedBoundary()
        .SetValue(()=>_contextQuantity-1).BuildResult("VirtualProbeApertureAxisBinder_Range");
    }
  }
}
