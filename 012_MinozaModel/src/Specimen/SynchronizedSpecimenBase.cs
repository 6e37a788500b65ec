/*
 * Keeps a model-side view in step with a business specimen held in an observable value. When
 * constructed, and whenever that value is replaced, it moves its part-type subscription to the
 * current specimen. After that it re-registers observers on the active part (plate, pipe or curved
 * plate, or bar) through the subclass `Register` hooks, then runs the subclass `Update` hooks
 * inside the notification lock. Each part observer is stored as an unsubscribe action, so every
 * observer can be dropped before re-registering, on detach or on dispose. Subclasses push a
 * transformation matrix through `SetTransformationMatrix`, and a read-only property converts it on
 * each read.
 */
namespace Minoza.Model.Specimen;

using System;
using System.Collections.Generic;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using BusinessCore.Specimen;
using FoundationCLI.Geometry3D;
using Layout;
using Tool;

internal abstract class SynchronizedSpecimenBase : IDisposable
{
	/// <summary>
	/// Specimen whose `PartType` event currently carries `OnPartTypeChanged`; it is null only after
	/// `UnregisterSpecimen`.
	/// </summary>
	private global::Minoza.BusinessCore.Specimen.ISpecimen _registeredSpecimen;

	/// <summary>
	/// One entry per `AddPartObserver` call, each removing exactly the handler that call attached.
	/// </summary>
	private readonly List<Action> _partsObserverUnsubscriptions;

	private readonly DistanceTransformationMatrixConverter _distanceTransformationMatrixConverter;
	private readonly SimpleValueProperty<TransformationMatrix> _transformationMatrixProperty;

	public IValueProperty<TransformationMatrix> TransformationMatrix => _transformationMatrixProperty;
	public bool IsPipeAxial { get; private set; }
	public IBoundedValue<double> Thickness { get; private set; }

	internal NotificationLock NotificationLock { get; }

	protected IObservableValue<BusinessCore.Specimen.ISpecimen> Specimen { get; }

	protected SynchronizedSpecimenBase(IObservableValue<BusinessCore.Specimen.ISpecimen> specimen)
	{
		Specimen = specimen;
		_partsObserverUnsubscriptions = new List<Action>();

		NotificationLock = new NotificationLock(PropertyBuilderPool.Instance.NotificationLock);
		_distanceTransformationMatrixConverter = new DistanceTransformationMatrixConverter(UnitType.Millimeter);
		// Built before `RegisterSpecimen`, because that call reaches no abstract member, so
		// derived fields are not needed yet; the first `Update` is left to subclasses.
		_transformationMatrixProperty = CreateTransformationMatrixProperty();

		RegisterSpecimen();

		Specimen.ValueChanged += OnSpecimenChanged;
	}

	/// <summary>
	/// Removes all event handlers so the specimen and its parts keep no reference to this object.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		_distanceTransformationMatrixConverter?.Dispose();
		Specimen.ValueChanged -= OnSpecimenChanged;
		UnregisterSpecimen();
		UnregisterPart();
		NotificationLock.Dispose();
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	private SimpleValueProperty<TransformationMatrix> CreateTransformationMatrixProperty()
	{
		_transformationMatrixValue = new TransformationMatrix();

		// Conversion runs on every read, so `_transformationMatrixValue` always holds the
		// unconverted matrix; the setter is null and the property reports itself read-only.
		Func<TransformationMatrix> getter = () => _distanceTransformationMatrixConverter.Convert(_transformationMatrixValue);
		Func<bool> isReadonly = () => true;

		var transformationMatrixProperty = new SimpleValueProperty<TransformationMatrix>(getter, null, isReadonly);
		return transformationMatrixProperty;
	}

	/// <summary>
	/// Re-subscribes and refreshes from the current specimen after a detach, in the same order that
	/// `OnSpecimenChanged` uses.
	/// </summary>
	internal virtual void AttachToBusiness()
	{
		RegisterSpecimen();
		UpdatePartRegistration();
		Update();

		Specimen.ValueChanged += OnSpecimenChanged;
	}

	internal virtual void DetachFromBusiness()
	{
		UnregisterSpecimen();
		// Part observers are removed here and in Dispose.
		UnregisterPart();

		Specimen.ValueChanged -= OnSpecimenChanged;
	}

	/// <summary>
	/// Requires a registered specimen; after `DetachFromBusiness`, `_registeredSpecimen` is null.
	/// </summary>
	protected void Update()
		=> Update(_registeredSpecimen.PartType.Value);

	protected void UpdatePartRegistration()
		=> UpdatePartRegistration(_registeredSpecimen.PartType.Value);

	protected void UpdatePartRegistration(PartType partType)
	{
		// Old observers are removed first so that a plate's handlers do not keep firing once the
		// part becomes a pipe; `IsPipeAxial` is reset because only the pipe branch sets it.
		UnregisterPart();
		IsPipeAxial = false;

		switch (partType)
		{
			case PartType.Plate:
				Register(_registeredSpecimen.Plate);
				Thickness = _registeredSpecimen.Plate.Thickness;
				break;
			case PartType.Pipe:
			case PartType.CurvedPlate:
				Register(_registeredSpecimen.Pipe);
				Thickness = _registeredSpecimen.Pipe.Thickness;
				IsPipeAxial = _registeredSpecimen.Pipe.ScanOrientation.Value == ScanOrientation.Axial;
				break;
			case PartType.Bar:
				Register(_registeredSpecimen.Bar);
				// Bars carry no thickness, so consumers of `Thickness` must accept null.
				Thickness = null;
				break;
			default:
				// Any part type outside the four handled ones fails here, and again in
				// `Update(PartType)`.
				throw new NotSupportedException();
		}
	}

	protected void Update(PartType partType)
	{
		// The lock scope covers the whole dispatch and is released when the method returns,
		// including when it throws.
		using var _ = NotificationLock.GetLockedScope();

		switch (partType)
		{
			case PartType.Plate:
				Update(_registeredSpecimen.Plate);
				break;
			case PartType.Pipe:
			case PartType.CurvedPlate:
				Update(_registeredSpecimen.Pipe);
				break;
			case PartType.Bar:
				Update(_registeredSpecimen.Bar);
				break;
			default:
				throw new NotSupportedException();
		}
	}

	protected abstract void Update(BusinessCore.Specimen.IPlate plate);
	protected abstract void Register(BusinessCore.Specimen.IPlate plate);

	protected abstract void Update(BusinessCore.Specimen.IPipe pipe);
	protected abstract void Register(BusinessCore.Specimen.IPipe pipe);

	protected abstract void Update(BusinessCore.Specimen.IBar bar);
	protected abstract void Register(BusinessCore.Specimen.IBar bar);

	/// <summary>
	/// The handler ignores the event arguments and passes the observable's current value to
	/// `actionToCall`; the same delegate instance is captured for removal, so `-=` matches it.
	/// </summary>
	protected void AddPartObserver<T>(IObservableValue<T> observableValue, Action<T> actionToCall)
	{
		EventHandler valueChangedHandler = (sender, args) => actionToCall(observableValue.Value);
		observableValue.ValueChanged += valueChangedHandler;

		_partsObserverUnsubscriptions.Add(() => observableValue.ValueChanged -= valueChangedHandler);
	}

	private void OnSpecimenChanged(object sender, EventArgs e)
	{
		// Rebinding comes first so that the two calls below read the new specimen, not the
		// replaced one.
		RegisterSpecimen();

		UpdatePartRegistration();
		Update();
	}

	private void RegisterSpecimen()
	{
		// Unsubscribing first keeps repeated registration from leaving a handler on the old
		// specimen; `Specimen.Value` must not be null.
		UnregisterSpecimen();

		_registeredSpecimen = Specimen.Value;
		_registeredSpecimen.PartType.ValueChanged += OnPartTypeChanged;
	}

	private void UnregisterSpecimen()
	{
		if (_registeredSpecimen == null)
		{
			return;
		}

		_registeredSpecimen.PartType.ValueChanged -= OnPartTypeChanged;
		_registeredSpecimen = null;
	}

	private void OnPartTypeChanged(object sender, EventArgs e)
	{
		// The part type is read once, so registration and update both see the same value.
		var partType = _registeredSpecimen.PartType.Value;

		UpdatePartRegistration(partType);
		Update(partType);
	}

	private void UnregisterPart()
	{
		foreach (var action in _partsObserverUnsubscriptions)
		{
			action();
		}

		// Clearing makes a second call a no-op, so `DetachFromBusiness` followed by `Dispose` does
		// not remove handlers twice.
		_partsObserverUnsubscriptions.Clear();
	}

	#region IValueProperty<TransformationMatrix>
	private TransformationMatrix _transformationMatrixValue;

	/// <summary>
	/// Raises the property-changed notification, so readers fetch the newly converted matrix.
	/// </summary>
	protected void SetTransformationMatrix(TransformationMatrix transformationMatrix)
	{
		_transformationMatrixValue = transformationMatrix;
		_transformationMatrixProperty.NotifyValuePropertyChanged();
	}
	#endregion
}
