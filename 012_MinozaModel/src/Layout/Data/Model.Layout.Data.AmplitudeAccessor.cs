/*
 * Gives amplitude values both unchanged and as ratios of the amplitude axis, using the ratio
 * mapping and axis tracking of BaseBusinessAccessor.
 */
namespace Minoza.Model.Layout.Data
{
    using System.Collections.Generic;
    using BaseUtil.Net.Data;
    using Minoza.Model.Tool;

    internal class AmplitudeAccessor : BaseBusinessAccessor
    {
        public AmplitudeAccessor(IReadOnlyList<float> businessValues, IReadOnlyAxis businessAxis)
            : base(businessValues, businessAxis)
        {
            // The identity conversion gives a read-only view over the business values rather than
            // a copy.
            AbsoluteValues = new ConvertibleReadonlyList<float, float>(businessValues, value => value);
        }

        public override IReadOnlyList<float> AbsoluteValues { get; }
    }
}
