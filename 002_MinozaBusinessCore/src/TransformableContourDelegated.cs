/*
 * Exposes a contour and its transform through getter callbacks instead of holding them. With the
 * first constructor, both getters run on every property read, so reads may return different
 * observables. The second calls the solid getter once and wraps the result in a read-only
 * observable under the given notification lock, so Contour always returns that one object while
 * Transform still goes through its getter. UpdateGeometry changes nothing.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Lock;

using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;

using System;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Transformable contour which forwards its members to callbacks instead of storing them internally.
    /// </summary>
    internal class TransformableContourDelegated : ITransformableContour
    {
        public IObservableValue<IContour> Contour => _contourGetter();
        public IObservableValue<TransformationMatrix> Transform => _transformGetter();

        public TransformableContourDelegated(Func<IObservableValue<IContour>> contourGetter,
                                             Func<IObservableValue<TransformationMatrix>> transformGetter)
        {
            _contourGetter = contourGetter;
            _transformGetter = transformGetter;
        }

        public TransformableContourDelegated(Func<IContour> solidGetter,
                                             Func<IObservableValue<TransformationMatrix>> transformGetter,
                                             INotificationLock notificationLock)
        {
            // solidGetter runs only here, so values it would return later are never seen.
            var contourObservable = new ObservableValueBuilder<IContour> { NotificationLock = notificationLock }
                .Reset()
                .SetReadOnly(true)
                .SetValue(solidGetter())
                .BuildResult(nameof(TransformableContourDelegated) + "." + nameof(Contour));

            _contourGetter = () => contourObservable;

            _transformGetter = transformGetter;
        }

        public void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning)
        {
            // Does nothing as the solids are immutable.
        }

        private readonly Func<IObservableValue<IContour>> _contourGetter;
        private readonly Func<IObservableValue<TransformationMatrix>> _transformGetter;
    }
}
