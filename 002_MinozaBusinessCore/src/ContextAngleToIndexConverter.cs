using System;
using System.Linq;
using BaseUtil.Net;

namespace Minoza.BusinessCore
{
    /// <summary>
    ///     Convert a <see cref="IContext" /> to the associated refracted angle (based on
    ///     <see cref="IInternalContext.BeamPositioning" />), and convert an angle to the closest <see cref="IContext" /> (based
    ///     on <see cref="IInternalContext.BeamPositioning" />).
    /// </summary>
    internal sealed class ContextAngleToIndexConverter(IContextCollection contextCollection) : IConverter<double, double>
    {
        private readonly IContextCollection _contextCollection = contextCollection ?? throw new ArgumentNullException(nameof(contextCollection));

        /// <summary>
        /// Returns the ID of the context whose refracted angle is nearest. On a tie the later
        /// context wins, e.g. with angles 40 and 50 an input of 45 picks the 50 context. Throws
        /// when the collection is empty.
        /// </summary>
        public double Convert(double angle)
        {
            return _contextCollection.Values.Aggregate(((IContext x, IContext y) => (!(Math.Abs(x.BeamPositioning.RefractedAngleRelativeToProbe - angle) < Math.Abs(y.BeamPositioning.RefractedAngleRelativeToProbe - angle))) ? y : x)).ID;
        }

        public double ConvertBack(double contextIndex)
        {
            // The index is truncated to uint, so 2.7 looks up ID 2. A missing ID gives 0.0, which
            // cannot be told apart from a real 0° angle.
            return _contextCollection.TryGetValue((uint)contextIndex, out var value) ? value.BeamPositioning.RefractedAngleRelativeToProbe : 0.0;
        }
    }
}
