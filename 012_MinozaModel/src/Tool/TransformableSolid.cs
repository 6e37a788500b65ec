/*
 * Wraps a solid, its top, side and end contours, and a transformation matrix, each given as an
 * observable source, into value properties that share one notification lock. Any missing source is
 * replaced by a read-only observable holding the type's default, so every property always has a
 * source. The matrix property is read-only and passes each value through a converter that rescales
 * it from millimeters to the display distance unit. Update re-points all five properties at new
 * sources, and Dispose releases the lock, the properties and the converter.
 */
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using BaseUtil.Net.Utilities;
using FoundationCLI.Geometry3D;

namespace Minoza.Model.Tool
{
	internal class TransformableSolid : ITransformableSolid
	{
		private readonly ValueProperty<ISolid> _solidProperty;
		private readonly ValueProperty<IContour> _topProperty;
		private readonly ValueProperty<IContour> _sideProperty;
		private readonly ValueProperty<IContour> _endProperty;
		private readonly ValueProperty<TransformationMatrix> _transformationMatrixProperty;
		private readonly NotificationLock _notificationLock;
		private readonly DistanceTransformationMatrixConverter _distanceTransformationMatrixConverter;

		public IValueProperty<ISolid> Solid
		{
			get { return _solidProperty; }
		}

		public IValueProperty<IContour> Top
		{
			get { return _topProperty; }
		}

		public IValueProperty<IContour> Side
		{
			get { return _sideProperty; }
		}

		public IValueProperty<IContour> End
		{
			get { return _endProperty; }
		}

		public IValueProperty<TransformationMatrix> TransformationMatrix
		{
			get { return _transformationMatrixProperty; }
		}

		public TransformableSolid(IObservableValue<ISolid> solid, IObservableValue<IContour> top, IObservableValue<IContour> side, IObservableValue<IContour> end, IObservableValue<TransformationMatrix> transformationMatrix)
		{
			// Built over the provider's property-changed lock and passed to every property builder
			// below, so all five properties use the same lock.
			_notificationLock = new NotificationLock(NotificationLockProvider.Instance.PropertyChangedLock);

			InitializeSolid(DummyIfNull(solid), out _solidProperty);
			InitializeContour(DummyIfNull(top), out _topProperty);
			InitializeContour(DummyIfNull(side), out _sideProperty);
			InitializeContour(DummyIfNull(end), out _endProperty);
			InitializeTransformationMatrix(DummyIfNull(transformationMatrix), out _transformationMatrixProperty, out _distanceTransformationMatrixConverter);
		}
		
		public void Update(IObservableValue<ISolid> solid, IObservableValue<IContour> top, IObservableValue<IContour> side, IObservableValue<IContour> end, IObservableValue<TransformationMatrix> transformationMatrix)
		{
			// The five reassignments happen inside one locked scope of that shared lock. A null
			// argument gets a default-valued read-only source, as in the constructor.
			using (_notificationLock.GetLockedScope())
			{
				_solidProperty.ObservableValue = DummyIfNull(solid);
				_topProperty.ObservableValue = DummyIfNull(top);
				_sideProperty.ObservableValue = DummyIfNull(side);
				_endProperty.ObservableValue = DummyIfNull(end);
				_transformationMatrixProperty.ObservableValue = DummyIfNull(transformationMatrix);
			}
		}

		private static IObservableValue<T> DummyIfNull<T>(IObservableValue<T> observable)
		{
			// The fallback is read-only and holds default(T), which is null for the solid, contour
			// and matrix types used here.
			return observable ?? ValueBuilderPool.Instance.GetObservableValueBuilderInstance<T>().SetReadOnly(true).SetValue(default(T)).BuildResult();
		}

		private void InitializeSolid(IObservableValue<ISolid> solid, out ValueProperty<ISolid> solidProperty)
		{
			using (BuilderUtils.CreateValuePropertyBuilder(out ValuePropertyBuilder<ISolid> builder, _notificationLock))
			{
				solidProperty = builder
					.SetSourceValue(solid)
					.BuildResult();
			}
		}

		private void InitializeContour(IObservableValue<IContour> contour, out ValueProperty<IContour> contourProperty)
		{
			using (BuilderUtils.CreateValuePropertyBuilder(out ValuePropertyBuilder<IContour> builder, _notificationLock))
			{
				contourProperty = builder
					.SetSourceValue(contour)
					.BuildResult();
			}
		}

		private void InitializeTransformationMatrix(IObservableValue<TransformationMatrix> transformationMatrix, out ValueProperty<TransformationMatrix> transformationMatrixProperty, out DistanceTransformationMatrixConverter distanceTransformationMatrixConverter)
		{
			// The converter is written through the out parameter, which aliases the
			// _distanceTransformationMatrixConverter field, so the field is already set when
			// SetConverter reads it just below.
			distanceTransformationMatrixConverter = new DistanceTransformationMatrixConverter(UnitType.Millimeter);
			using (BuilderUtils.CreateValuePropertyBuilder(out ValuePropertyBuilder<TransformationMatrix> builder, _notificationLock))
			{
				transformationMatrixProperty = builder
					.SetSourceValue(transformationMatrix)
					.SetReadOnly(true)
					.SetConverter(_distanceTransformationMatrixConverter)
					.BuildResult();
			}
		}

		public void Dispose()
		{
			_notificationLock?.Dispose();

			_solidProperty?.Dispose();
			_topProperty?.Dispose();
			_sideProperty?.Dispose();
			_endProperty?.Dispose();
			_transformationMatrixProperty?.Dispose();
			_distanceTransformationMatrixConverter?.Dispose();
		}
	}
}
