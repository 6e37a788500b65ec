/*
 * A curve whose read-only sizing points are kept in an observable list, exposing a Changed event
 * together with a RaiseChanged method.
 */
namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    using System;

    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Data;

    public interface ISimpleSizingCurve
    {
        event Action Changed;

        void RaiseChanged();

        /// <summary>
        /// Gets Points of the curve.
        /// </summary>
        IObservableList<IReadOnlySizingPoint> Points { get; }
    }
}
