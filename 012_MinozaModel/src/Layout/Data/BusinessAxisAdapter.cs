using BaseUtil.Net.Data;
using BaseUtil.Net.Unit;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    /// Presents a business axis as an <see cref="IAxis"/>; the values are copied on each update.
    /// </summary>
    internal sealed class BusinessAxisAdapter : IAxis
    {
        public double Start { get; private set; }

        public double End { get; private set; }

        public double Range { get; private set; }

        public UnitType Unit { get; private set; }

        public BusinessAxisAdapter(IReadOnlyAxis businessAxis)
        {
            Update(businessAxis);
        }

        public void Update(IReadOnlyAxis businessAxis)
        {
            Start = businessAxis.Start;
            End = businessAxis.End;
            Range = businessAxis.Range;
            Unit = businessAxis.Unit;
        }
    }
}
