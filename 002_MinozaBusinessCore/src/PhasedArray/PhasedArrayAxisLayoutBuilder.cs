/*
 * Holds the editable layout of one phased-array axis as bounded values: element quantity, length
 * and gap, reference point, casing length and wiring direction. Their getters and setters delegate
 * to private fields, and BuildResult copies those fields into a PhasedArrayAxisLayout. The axis
 * type fixed in the constructor picks a primary or a secondary set of setter callbacks. Every
 * geometry setter funnels into UpdateCasingLength, which recomputes the casing minimum from the
 * aperture and, on the primary axis, from the reference point. Initialize and Reset write the
 * geometry first and the casing last, so the casing minimum comes from the new geometry before the
 * casing value is assigned.
 */
using System;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.PhasedArray
{
	internal sealed class PhasedArrayAxisLayoutBuilder : IPhasedArrayAxisLayoutBuilder
	{
		/// <summary>
		/// Step size for every distance value here, in meters: 1E-06 m is one micrometre.
		/// </summary>
		internal const double DistanceResolution = 1E-06;

		internal const double MaximumCasingLength = double.MaxValue;

		internal const double MinimumElementGap = 0.0;

		internal const double MaximumElementGap = double.MaxValue;

		/// <summary>
		/// Smallest element length, two resolution steps; it is also the starting length set in the
		/// constructor and by Reset.
		/// </summary>
		internal const double MinimumElementLength = 2E-06;

		internal const double MaximumElementLength = double.MaxValue;

		internal const int MinimumElementQuantity = 1;

		internal const double MinimumPrimaryReferencePointInMeter = -10.0;

		internal const double MaximumPrimaryReferencePointInMeter = 10.0;

		/// <summary>
		/// One resolution step below zero. CalculateMinimumCasingLength takes its absolute value,
		/// so one element of minimum length gives a primary casing minimum of max(1E-06, 2E-06) =
		/// 2E-06 m.
		/// </summary>
		internal const double DefaultPrimaryReferencePoint = -1E-06;

		internal const double MinimumSecondaryReferencePointInMeter = -10.0;

		internal const double MaximumSecondaryReferencePointInMeter = 10.0;

		internal const double DefaultSecondaryReferencePoint = 0.0;

		private readonly BoundedValue<double> _casingLength;

		private readonly BoundedValue<double> _elementGap;

		private readonly BoundedValue<double> _elementLength;

		private readonly BoundedValue<int> _elementQuantity;

		private readonly BoundedValue<double> _referencePoint;

		private readonly BoundedValue<double> _totalAperture;

		private readonly PhasedArrayAxisLayoutType _axisType;

		private readonly ChoiceValue<WiringDirection> _wiringDirection;

		/// <summary>
		/// Backing fields read and written through the bounded values' delegates; the Set*
		/// callbacks assign them before recalculating anything that depends on them.
		/// </summary>
		private double _casingLengthValue;

		/// <summary>
		/// The casing value's boundary strategy reads and writes this field, so assigning
		/// _casingLength.Minimum lands here.
		/// </summary>
		private double _casingLengthMinimum;

		private double _elementGapValue;

		private double _elementLengthValue;

		/// <summary>
		/// Upper limit from the device capabilities; MaximumElementQuantity is clipped to the range
		/// 1 to this value.
		/// </summary>
		private readonly int _maximumElementQuantityFromCapabilities;

		private int _maximumElementQuantity;

		private int _elementQuantityValue;

		/// <summary>
		/// Gates only ElementQuantityChanged; RaiseChanged does not check it.
		/// </summary>
		private bool _raiseEvents;

		private double _referencePointValue;

		/// <summary>
		/// Starts false so that the final assignment in the constructor counts as a change and runs
		/// UpdateCasingLength.
		/// </summary>
		private bool _isCasingLengthAutoCalculated;

		public IBoundedValue<double> CasingLength => _casingLength;

		public IBoundedValue<double> ElementGap => _elementGap;

		public IBoundedValue<double> ElementLength => _elementLength;

		public IBoundedValue<int> ElementQuantity => _elementQuantity;

		public IBoundedValue<double> ReferencePoint => _referencePoint;

		public IBoundedValue<double> TotalAperture => _totalAperture;

		public IChoiceValue<WiringDirection> WiringDirection => _wiringDirection;

		public bool IsCasingLengthAutoCalculated
		{
			get
			{
				return _isCasingLengthAutoCalculated;
			}
			set
			{
				// Switching auto mode on recomputes the casing minimum at once. Switching it off
				// also calls UpdateCasingLength, which does nothing while the flag is false, so
				// the current minimum stays.
				if (_isCasingLengthAutoCalculated != value)
				{
					_isCasingLengthAutoCalculated = value;
					UpdateCasingLength();
				}
			}
		}

		public int MaximumElementQuantity
		{
			get
			{
				return _maximumElementQuantity;
			}
			set
			{
				if (_maximumElementQuantity != value)
				{
					// Clipping turns 0 into 1, and anything above the capability limit into that
					// limit. Only the primary axis forces its quantity value to adjust to the new
					// bound.
					_maximumElementQuantity = Clipping.Clip(value, 1, _maximumElementQuantityFromCapabilities);
					if (_axisType == PhasedArrayAxisLayoutType.Primary)
					{
						_elementQuantity.ForceAdjust();
					}
				}
			}
		}

		public event ProbeChanged Changed;

		public event Action ElementQuantityChanged;

		/// <summary>
		/// Upper bound on element pitch: 65 mm converted to 0.065 m. The gap and length maximums
		/// subtract the other dimension from it.
		/// </summary>
		internal static readonly double MaximumLegacyElementPitch = UnitUtils.Convert(65.0, UnitType.Millimeter, UnitType.Meter);

		public PhasedArrayAxisLayoutBuilder(PhasedArrayAxisLayoutType axisType, ProbeConfigurationType probeConfigurationType, int maximumElementQuantityFromCapabilities)
		{
			_raiseEvents = true;
			_axisType = axisType;
			_elementQuantityValue = 1;
			_elementGapValue = 0.0;
			_elementLengthValue = MinimumElementLength;
			_elementQuantityValue = 1;
			_maximumElementQuantityFromCapabilities = maximumElementQuantityFromCapabilities;
			_maximumElementQuantity = maximumElementQuantityFromCapabilities;
			BoundedValueBuilder<double> boundedValueBuilder = new BoundedValueBuilder<double>();
			if (_axisType == PhasedArrayAxisLayoutType.Primary)
			{
				_referencePointValue = DefaultPrimaryReferencePoint;
				_elementGap = boundedValueBuilder.Reset().SetDelegatedBoundary(() => MinimumElementGap, () => GetElementGapMaximum()).SetValue(() => _elementGapValue, SetPrimaryElementGap).SetFixedResolution(PhasedArrayAxisLayoutBuilder.DistanceResolution)
					.SetUnitType(UnitType.Meter)
					.BuildResult("ElementGap");
				_elementLength = boundedValueBuilder.Reset().SetDelegatedBoundary(() => MinimumElementLength, () => GetElementLengthMaximum()).SetValue(() => _elementLengthValue, SetPrimaryElementLength).SetFixedResolution(PhasedArrayAxisLayoutBuilder.DistanceResolution)
					.SetUnitType(UnitType.Meter)
					.BuildResult("ElementLength");
				_elementQuantity = new BoundedValueBuilder<int>().SetDelegatedBoundary(() => MinimumElementQuantity, () => _maximumElementQuantity).SetValue(() => _elementQuantityValue, SetPrimaryElementQuantity).SetFixedResolution(1)
					.BuildResult("ElementQuantity");
				_referencePoint = boundedValueBuilder.Reset().SetDelegatedBoundary(() => MinimumPrimaryReferencePointInMeter, () => MaximumPrimaryReferencePointInMeter).SetValue(() => _referencePointValue, SetPrimaryReferencePoint).SetFixedResolution(PhasedArrayAxisLayoutBuilder.DistanceResolution)
					.SetUnitType(UnitType.Meter)
					.BuildResult("ReferencePoint");
			}
			else
			{
				_referencePointValue = DefaultSecondaryReferencePoint;
				// On a secondary axis the gap, quantity and reference point are editable only on a
				// dual probe configuration; element length stays editable either way.
				bool isReadOnly = !probeConfigurationType.IsDual();
				_elementGap = boundedValueBuilder.Reset().SetDelegatedBoundary(() => MinimumElementGap, () => GetElementGapMaximum()).SetValue(() => _elementGapValue, SetSecondaryElementGap).SetFixedResolution(PhasedArrayAxisLayoutBuilder.DistanceResolution)
					.SetReadOnly(isReadOnly)
					.SetUnitType(UnitType.Meter)
					.BuildResult("ElementGap");
				_elementLength = boundedValueBuilder.Reset().SetDelegatedBoundary(() => MinimumElementLength, () => GetElementLengthMaximum()).SetValue(() => _elementLengthValue, SetSecondaryElementLength).SetFixedResolution(PhasedArrayAxisLayoutBuilder.DistanceResolution)
					.SetUnitType(UnitType.Meter)
					.BuildResult("ElementLength");
				_elementQuantity = new BoundedValueBuilder<int>().SetDelegatedBoundary(() => MinimumElementQuantity, () => _maximumElementQuantity).SetValue(() => _elementQuantityValue, SetSecondaryElementQuantity).SetFixedResolution(1)
					.SetReadOnly(isReadOnly)
					.BuildResult("ElementQuantity");
				// Unlike the primary axis, the secondary reference point has fixed bounds of -10 m
				// to 10 m rather than delegated ones.
				_referencePoint = boundedValueBuilder.Reset().SetFullBoundary(MinimumSecondaryReferencePointInMeter, MaximumSecondaryReferencePointInMeter).SetValue(() => _referencePointValue, SetSecondaryReferencePoint)
					.SetReadOnly(isReadOnly)
					.SetFixedResolution(PhasedArrayAxisLayoutBuilder.DistanceResolution)
					.SetUnitType(UnitType.Meter)
					.BuildResult("ReferencePoint");
			}
			// Read-only and derived through GetTotalAperture; the geometry setters announce its
			// value changes.
			_totalAperture = boundedValueBuilder.Reset().SetValue(GetTotalAperture).SetReadOnly(true)
				.SetUnitType(UnitType.Meter)
				.BuildResult("TotalAperture");
			_wiringDirection = new ChoiceValueBuilder<WiringDirection>().SetAvailableItemsLocal(Enum.GetValues(typeof(WiringDirection)).OfType<WiringDirection>()).SetValue(Minoza.Model.Probe.WiringDirection.Normal).SetCallback(OnWiringDirectionChanged)
				.BuildResult("WiringDirection");
			// Computed from the defaults set above. CalculateMinimumCasingLength reads the other
			// bounded values, so they must already be built.
			_casingLengthMinimum = CalculateMinimumCasingLength();
			_casingLengthValue = _casingLengthMinimum;
			// The minimum is kept in _casingLengthMinimum and there is no upper bound. The casing
			// is read-only while it is auto-calculated.
			_casingLength = boundedValueBuilder.Reset().SetBoundaryStrategy(new FullBoundaryDelegated<double>(() => _casingLengthMinimum, delegate(double value)
			{
				_casingLengthMinimum = value;
			}, () => double.MaxValue, null)).SetValue(() => _casingLengthValue, delegate(double value)
			{
				_casingLengthValue = value;
			}).SetReadOnly(() => IsCasingLengthAutoCalculated)
				.SetFixedResolution(PhasedArrayAxisLayoutBuilder.DistanceResolution)
				.SetUnitType(UnitType.Meter)
				.BuildResult("CasingLength");
			// Runs UpdateCasingLength, which reads _casingLength, so this line must come after the
			// casing value is built.
			IsCasingLengthAutoCalculated = true;
		}

		private double GetTotalAperture()
		{
			// The element lengths plus one gap fewer than the element count: 16 elements of 0.0005
			// m with 0.0001 m gaps give 16*0.0005 + 15*0.0001 = 0.0095 m. With one element the gap
			// does not count.
			return (double)_elementQuantityValue * _elementLengthValue + (double)(_elementQuantityValue - 1) * _elementGapValue;
		}

		public PhasedArrayAxisLayout BuildResult()
		{
			return new PhasedArrayAxisLayout
			{
				Type = _axisType,
				CasingLength = _casingLengthValue,
				ElementGap = _elementGapValue,
				ElementLength = _elementLengthValue,
				ElementQuantity = _elementQuantityValue,
				ReferencePoint = _referencePointValue,
				WiringDirection = _wiringDirection.Value
			};
		}

		public void Initialize(IPhasedArrayAxisLayout axisLayout, bool isEditable = false)
		{
			if (axisLayout == null)
			{
				throw new ArgumentNullException("axisLayout");
			}
			// Suppresses ElementQuantityChanged while a stored layout loads; Changed still fires
			// from the length, quantity, reference-point and wiring callbacks.
			_raiseEvents = false;
			_elementQuantity.SetValue(axisLayout.ElementQuantity);
			_elementGap.SetValue(axisLayout.ElementGap);
			_elementLength.SetValue(axisLayout.ElementLength);
			_referencePoint.SetValue(axisLayout.ReferencePoint);
			// The minimum comes from the newly loaded geometry before the stored casing length is
			// assigned, so that value is set against the matching bound.
			_casingLength.Minimum = CalculateMinimumCasingLength();
			_casingLength.SetValue(axisLayout.CasingLength);
			_wiringDirection.SetValue(axisLayout.WiringDirection);
			_raiseEvents = true;
		}

		public void Reset()
		{
			// Quantity is set through its bounded value so the quantity callbacks and their
			// events run; the following setters still refresh the casing from it.
			_elementQuantity.SetValue(MinimumElementQuantity);
			_elementGap.SetValue(MinimumElementGap);
			_elementLength.SetValue(MinimumElementLength);
			_referencePoint.SetValue((_axisType == PhasedArrayAxisLayoutType.Primary) ? DefaultPrimaryReferencePoint : DefaultSecondaryReferencePoint);
			_casingLength.Minimum = CalculateMinimumCasingLength();
			// The casing ends at its recomputed minimum. Reset leaves _raiseEvents as it is, so
			// ElementQuantityChanged fires here as well.
			_casingLength.SetValue(_casingLength.Minimum);
			_wiringDirection.SetValue(Minoza.Model.Probe.WiringDirection.Normal);
		}

		public static bool IsValid(IPhasedArrayAxisLayout axisLayout, PhasedArrayAxisLayoutType type)
		{
			if (type != PhasedArrayAxisLayoutType.Primary)
			{
				return IsSecondaryAxisValid(axisLayout);
			}
			return IsPrimaryAxisValid(axisLayout);
		}

		private static bool IsPrimaryAxisValid(IPhasedArrayAxisLayout axisLayout)
		{
			if (axisLayout == null || axisLayout.Type != PhasedArrayAxisLayoutType.Primary || axisLayout.ElementLength < MinimumElementLength || axisLayout.ElementLength > MaximumElementLength || axisLayout.ElementQuantity < MinimumElementQuantity)
			{
				return false;
			}
			// With one element the gap must be exactly 0; with more elements, any gap of 0 or more
			// is accepted. Neither the pitch limit nor the reference point is checked.
			double minimumGap = ((axisLayout.ElementQuantity != 1) ? MinimumElementGap : 0.0);
			double maximumGap = ((axisLayout.ElementQuantity != 1) ? MaximumElementGap : 0.0);
			return axisLayout.ElementGap >= minimumGap && axisLayout.ElementGap <= maximumGap;
		}

		private static bool IsSecondaryAxisValid(IPhasedArrayAxisLayout axisLayout)
		{
			// A secondary axis needs a gap of about 0 for any element quantity, plus the same
			// length and quantity bounds as the primary axis.
			return axisLayout != null && axisLayout.Type == PhasedArrayAxisLayoutType.Secondary && Comparison.AreApproximatelyEqual(axisLayout.ElementGap, 0.0) && axisLayout.ElementLength >= MinimumElementLength && axisLayout.ElementLength <= MaximumElementLength && axisLayout.ElementQuantity >= MinimumElementQuantity;
		}

		private double CalculateMinimumCasingLength()
		{
			// Reads through the bounded values and applies the same aperture formula as
			// GetTotalAperture.
			int value = _elementQuantity.Value;
			double aperture = _elementGap.Value * (double)(value - 1) + _elementLength.Value * (double)value;
			if (_axisType != PhasedArrayAxisLayoutType.Primary)
			{
				return aperture;
			}
			// The primary casing must cover both the aperture and the reference point's distance
			// from zero: a reference point of -0.02 m with an aperture of 0.0095 m gives 0.02 m.
			return Math.Max(Math.Abs(_referencePoint.Value), aperture);
		}

		private void SetPrimaryElementGap(double value)
		{
			_elementGapValue = value;
			UpdateCasingLength();
			// After the casing update the reference point is re-adjusted and its maximum announced
			// again. Neither gap setter raises Changed, unlike the length and quantity setters.
			_referencePoint.ForceAdjust();
			_referencePoint.NotifyMaximumPropertyChanged();
			_totalAperture.NotifyValuePropertyChanged();
		}

		private void SetSecondaryElementGap(double value)
		{
			_elementGapValue = value;
			_totalAperture.NotifyValuePropertyChanged();
			UpdateCasingLength();
		}

		private void SetPrimaryElementLength(double value)
		{
			_elementLengthValue = value;
			UpdateCasingLength();
			_referencePoint.ForceAdjust();
			_referencePoint.NotifyMaximumPropertyChanged();
			_totalAperture.NotifyValuePropertyChanged();
			RaiseChanged(shapeChanged: true);
		}

		private void SetSecondaryElementLength(double value)
		{
			_elementLengthValue = value;
			_totalAperture.NotifyValuePropertyChanged();
			UpdateCasingLength();
			RaiseChanged(shapeChanged: true);
		}

		private void SetPrimaryElementQuantity(int value)
		{
			_elementQuantityValue = value;
			UpdateCasingLength();
			_referencePoint.ForceAdjust();
			_referencePoint.NotifyMaximumPropertyChanged();
			_totalAperture.NotifyValuePropertyChanged();
			// Raised before Changed, and skipped while Initialize has _raiseEvents off.
			RaiseElementQuantityChanged();
			RaiseChanged(shapeChanged: true);
		}

		private void SetSecondaryElementQuantity(int value)
		{
			_elementQuantityValue = value;
			_totalAperture.NotifyValuePropertyChanged();
			UpdateCasingLength();
			RaiseElementQuantityChanged();
			RaiseChanged(shapeChanged: true);
		}

		private void SetPrimaryReferencePoint(double value)
		{
			_referencePointValue = value;
			UpdateCasingLength();
			RaiseChanged(shapeChanged: true);
		}

		private void SetSecondaryReferencePoint(double value)
		{
			_referencePointValue = value;
			UpdateCasingLength();
			RaiseChanged(shapeChanged: true);
		}

		private void OnWiringDirectionChanged(WiringDirection wiringDirection, WiringDirection previousWiringDirection)
		{
			// Any wiring change is reported as a shape change, including one made by Initialize.
			RaiseChanged(shapeChanged: true);
		}

		private void UpdateCasingLength()
		{
			if (_isCasingLengthAutoCalculated)
			{
				double minimumCasingLength = CalculateMinimumCasingLength();
				// The casing follows a shrinking minimum only if it sat on the old minimum: value
				// 0.01 with minimum 0.01 and a new minimum of 0.008 sets the value to 0.008. A
				// casing set above its minimum keeps its value. When the minimum grows, only
				// Minimum is assigned here.
				bool shrinkToMinimum = Comparison.AreApproximatelyEqual(_casingLength.Value, _casingLength.Minimum) && Comparison.IsSmallerThan(minimumCasingLength, _casingLength.Minimum);
				_casingLength.Minimum = minimumCasingLength;
				if (shrinkToMinimum)
				{
					_casingLength.SetValue(minimumCasingLength);
				}
			}
		}

		private double GetElementGapMaximum()
		{
			// Keeps gap plus length within 0.065 m: a 0.0006 m element allows gaps up to 0.0644 m.
			double maximumGap = MaximumLegacyElementPitch - _elementLengthValue;
			return Math.Min(MaximumElementGap, maximumGap);
		}

		private double GetElementLengthMaximum()
		{
			// Mirrors the gap limit: a 0.001 m gap allows element lengths up to 0.064 m.
			double maximumLength = MaximumLegacyElementPitch - _elementGapValue;
			return Math.Min(MaximumElementLength, maximumLength);
		}

		private void RaiseChanged(bool shapeChanged)
		{
			// Each caller passes true, and _raiseEvents does not gate this event.
			this.Changed?.Invoke(shapeChanged);
		}

		private void RaiseElementQuantityChanged()
		{
			if (_raiseEvents)
			{
				this.ElementQuantityChanged?.Invoke();
			}
		}
	}
}
