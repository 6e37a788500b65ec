/*
 * Mirrors a business ray-tracing accessor as a model view whose lines, focal points and beam
 * spread are in the current unit system. Each business change rebuilds the whole affected
 * collection or value from the business source and swaps it in. The unit-system converter triggers
 * a rebuild of lines and focal points, and the distance matrix converter triggers a rebuild of the
 * beam spread. An optional reference beam index is left out of the exposed lines. Dispose
 * unsubscribes from the business events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.RayTracing;
using Minoza.Model.Data;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Converter;
using VolumePosition = Minoza.Model.Data.VolumePosition;

namespace Minoza.Model.Display.RayTracing;

/// <inheritdoc cref="IRayTracingAccessor" />
internal sealed class RayTracingAccessor : IRayTracingAccessor, IDisposable
{
	private readonly global::Minoza.BusinessCore.RayTracing.IRayTracingAccessor _rayTracingAccessor;

	private readonly LocalObservableList<IReadOnlyList<IAScanLeg>> _linesObservable;

	private readonly VolumePositionUnitConverter _volumePositionUnitConverter;

	private readonly UnitSystemConverter _unitSystemConverter;

	private readonly SimpleValueProperty<IBeamSpread?> _beamSpreadProperty;

	private readonly LocalObservableList<VolumePosition> _focalPoints = new LocalObservableList<VolumePosition>();

	private readonly DistanceTransformationMatrixConverter _distanceMatrixUnitConverter;

	/// <summary>
	/// Scaling by 1 on each axis is the metre matrix; the distance converter turns it into the
	/// matrix for the current unit.
	/// </summary>
	private readonly TransformationMatrix _meterTransformationMatrix = TransformationMatrix.CreateScale(new Vector(1.0, 1.0, 1.0));

	private IBeamSpread? _beamSpreadValue;

	private BeamSpread? _modelSpread;

	/// <summary>
	/// Index into the business lines of a beam left out of Lines; null keeps all beams.
	/// </summary>
	private int? _referenceBeamId;

	public int LegQuantity
	{
		get
		{
			return _rayTracingAccessor.LegQuantity.Value;
		}
		set
		{
			_rayTracingAccessor.LegQuantity.Value = value;
		}
	}

	public IObservableReadOnlyList<IReadOnlyList<IAScanLeg>?> Lines => _linesObservable;

	public IObservableReadOnlyList<VolumePosition> FocalPoints => _focalPoints;

	public IValueProperty<IBeamSpread?> BeamSpread => _beamSpreadProperty;

	internal RayTracingAccessor(global::Minoza.BusinessCore.RayTracing.IRayTracingAccessor rayTracingAccessor)
	{
		if (rayTracingAccessor == null)
		{
			throw new ArgumentNullException("rayTracingAccessor");
		}
		_rayTracingAccessor = rayTracingAccessor;
		// The converters must exist before UpdateAll and UpdateBeamSpread, which use them. The
		// business events are subscribed only after the first full build.
		_unitSystemConverter = new UnitSystemConverter(UnitType.Meter);
		_volumePositionUnitConverter = new VolumePositionUnitConverter(_unitSystemConverter);
		_unitSystemConverter.UnitSystemChanged += HandleUnitSystemChange;
		_linesObservable = new LocalObservableList<IReadOnlyList<IAScanLeg>>();
		_beamSpreadProperty = CreateBeamSpreadProperty();
		_distanceMatrixUnitConverter = new DistanceTransformationMatrixConverter(UnitType.Meter);
		_distanceMatrixUnitConverter.Changed += OnDistanceUnitChanged;
		UpdateAll();
		UpdateBeamSpread();
		_rayTracingAccessor.Lines.CollectionChanged += OnBusinessLinesCollectionChanged;
		_rayTracingAccessor.FocalPoints.CollectionChanged += OnBusinessFocalPointsCollectionChanged;
		_rayTracingAccessor.BeamSpread.ValueChanged += OnBusinessBeamSpreadChanged;
	}

	public void Dispose()
	{
		_unitSystemConverter.UnitSystemChanged -= HandleUnitSystemChange;
		_linesObservable?.Dispose();
		if (_unitSystemConverter != null)
		{
			_unitSystemConverter!.Dispose();
		}
		_focalPoints?.Dispose();
		if ((object)_rayTracingAccessor == null)
		{
			return;
		}
		_rayTracingAccessor!.Lines.CollectionChanged -= OnBusinessLinesCollectionChanged;
		_rayTracingAccessor!.FocalPoints.CollectionChanged -= OnBusinessFocalPointsCollectionChanged;
		_rayTracingAccessor!.BeamSpread.ValueChanged -= OnBusinessBeamSpreadChanged;
		_distanceMatrixUnitConverter.Changed -= OnDistanceUnitChanged;
		if (_distanceMatrixUnitConverter != null)
		{
			_distanceMatrixUnitConverter!.Dispose();
		}
	}

	private SimpleValueProperty<IBeamSpread?> CreateBeamSpreadProperty()
	{
		_beamSpreadValue = null;
		// The getter reads the backing field. The public setter stores the value without raising a
		// change notification.
		return new SimpleValueProperty<IBeamSpread>(() => _beamSpreadValue, SetBeamSpread, () => true);
	}

	private void SetBeamSpread(IBeamSpread? beamSpread)
	{
		SetBeamSpread(beamSpread, notifyChanges: false);
	}

	private void SetBeamSpread(IBeamSpread? beamSpread, bool notifyChanges)
	{
		// Compares by reference, so a newly built spread always counts as a change, even when its
		// content is equal.
		if (beamSpread != _beamSpreadValue)
		{
			_beamSpreadValue = beamSpread;
			if (notifyChanges)
			{
				_beamSpreadProperty!.NotifyValuePropertyChanged();
			}
		}
	}

	private void OnDistanceUnitChanged(object? sender, EventArgs e)
	{
		UpdateBeamSpread();
	}

	private void UpdateAll()
	{
		UpdateLines();
		UpdateFocalPoints();
	}

	private void UpdateLines()
	{
		List<List<AScanLeg>> list = new List<List<AScanLeg>>();
		for (int i = 0; i < _rayTracingAccessor.Lines.Count; i++)
		{
			// With four business lines and reference beam 2, Lines holds beams 0, 1 and 3, so a
			// model index no longer matches the business index after the reference.
			if (!_referenceBeamId.HasValue || _referenceBeamId.Value != i)
			{
				IReadOnlyList<global::Minoza.BusinessCore.Data.IAScanLeg> readOnlyList = _rayTracingAccessor.Lines[i];
				// ToList runs the conversion at once, using the unit that is current now.
				list.Add(readOnlyList.Select<global::Minoza.BusinessCore.Data.IAScanLeg, AScanLeg>((global::Minoza.BusinessCore.Data.IAScanLeg x) => new AScanLeg(x, _volumePositionUnitConverter)).ToList());
			}
		}
		// The whole list is replaced in one swap rather than edited item by item.
		_linesObservable.Swap(list);
	}

	public void SetReferenceBeam(int? referenceBeamId)
	{
		// Lines are rebuilt only when the reference beam actually changes.
		if (_referenceBeamId != referenceBeamId)
		{
			_referenceBeamId = referenceBeamId;
			UpdateLines();
		}
	}

	private void UpdateFocalPoints()
	{
		List<VolumePosition> list = new List<VolumePosition>();
		foreach (Minoza.BusinessCore.Data.VolumePosition focalPoint in _rayTracingAccessor.FocalPoints)
		{
			list.Add(_volumePositionUnitConverter.Convert(focalPoint));
		}
		_focalPoints.Swap(list);
	}

	private void UpdateBeamSpread()
	{
		global::Minoza.BusinessCore.RayTracing.IBeamSpread businessSpread = _rayTracingAccessor.BeamSpread.Value;
		// Whenever a business spread exists, a new model spread is built even if the unit has not
		// changed, and the change is then announced.
		TransformationMatrix unitTransformationMatrix = _distanceMatrixUnitConverter.Convert(_meterTransformationMatrix);
		_modelSpread = ((businessSpread != null) ? new BeamSpread(businessSpread, unitTransformationMatrix) : null);
		SetBeamSpread(_modelSpread, notifyChanges: true);
	}

	private void OnBusinessLinesCollectionChanged(object? sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
	{
		UpdateLines();
	}

	private void OnBusinessFocalPointsCollectionChanged(object? sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
	{
		UpdateFocalPoints();
	}

	private void OnBusinessBeamSpreadChanged(object? sender, EventArgs e)
	{
		UpdateBeamSpread();
	}

	private void HandleUnitSystemChange(object? sender, EventArgs e)
	{
		// The beam spread is not rebuilt here; it follows the distance converter's Changed event
		// instead.
		UpdateAll();
	}
}
