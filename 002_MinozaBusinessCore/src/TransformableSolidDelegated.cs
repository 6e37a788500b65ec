/*
 * Exposes a solid and its placement transform as observable values reached through delegates, and
 * lets callers replace the transform. Each property read calls its delegate again. The second
 * constructor instead wraps a plain solid getter in one read-only observable built up front, so
 * Solid then returns that same object every time.
 */
using System;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;

namespace Minoza.BusinessCore
{
    internal class TransformableSolidDelegated : ITransformableSolid
    {
        private readonly Func<IObservableValue<ISolid>> _solidGetter;
        private readonly Func<IObservableValue<TransformationMatrix>> _transformGetter;

        public IObservableValue<ISolid> Solid => _solidGetter();

        public IObservableValue<TransformationMatrix> Transform => _transformGetter();

        public TransformableSolidDelegated(Func<IObservableValue<ISolid>> solidGetter,
            Func<IObservableValue<TransformationMatrix>> transformGetter)
        {
            _solidGetter = solidGetter;
            _transformGetter = transformGetter;
        }

        public TransformableSolidDelegated(Func<ISolid> solidGetter, Func<IObservableValue<TransformationMatrix>> transformGetter,
            INotificationLock notificationLock)
        {
            // Uses the given notification lock and is named after the class and property.
            ObservableValue<ISolid> solidObservable =
                new ObservableValueBuilder<ISolid>() {NotificationLock = notificationLock}.SetReadOnly(true)
                    .SetValue(solidGetter).BuildResult(nameof(TransformableSolidDelegated) + "." + nameof(Solid));
            _solidGetter = () => solidObservable;
            _transformGetter = transformGetter;
        }

        /// <summary>
        /// The transform delegate must return an ObservableValue&lt;TransformationMatrix&gt;; any
        /// other IObservableValue makes this cast throw.
        /// </summary>
        public void SetTransformation(TransformationMatrix transformationMatrix)
        {
            ((ObservableValue<TransformationMatrix>) Transform).SetValue(transformationMatrix);
        }

        public void SetTransformation(double rotationAngleInDegrees, double offsetXInMillimeter,
            double offsetYInMillimeter, double offsetZInMillimeter)
        {
            // X and Y offsets are scaled by 1000 but Z is used as given; e.g. offsets (1, 2, 3)
            // give translation (1000, 2000, 3), then combined with the Z rotation.
            TransformationMatrix transform = TransformationMatrix.CreateRotationAroundZAxis(Angle.FromDegrees(rotationAngleInDegrees)) *
                                             TransformationMatrix.CreateTranslation(new Vector(offsetXInMillimeter*1000,
                                                 offsetYInMillimeter*1000, offsetZInMillimeter));
            SetTransformation(transform);
        }

        public void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning)
        {
        }
    }
}
