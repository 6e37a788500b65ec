/*
 * Exposes a probe assembly's skew angle, scan offset and index offset as editable numeric
 * properties, and keeps an enum skew selection in step with the numeric skew. Edits made through
 * SkewAngle reach SetSkewCallback, while writes to ProbeSkewSelection go through
 * SetProbeSkewAngle. Both paths update the cached _probeSkewSelectionValue and call the
 * constructor's notifier only when the enum value changes. Every property and observable built
 * here is added to _disposables, so Dispose releases them together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Display.Colors;
using Minoza.Model.Tool;

namespace Minoza.Model.Probe
{
	internal sealed class AssembledMechanicalSetting : IMechanicalSettings, IDisposable
	{
		public AssembledMechanicalSetting(IProbeAssemblyParameters probeAssemblyParameters, Action<ProbeSkewAngle> contextOrderConverterSkewChangeNotifier)
		{
			// Created first because every Create* helper below adds what it builds to this
			// composite.
			_disposables = new DisposableComposite();
			_contextOrderConverterSkewChangeNotifier = contextOrderConverterSkewChangeNotifier;
			SkewAngle = CreateAngleProperty(probeAssemblyParameters.Skew);
			ScanOffset = CreateOffsetProperty(probeAssemblyParameters.ScanOffset, UltrasoundColors.PartScanRulerColor);
			_indexOffset = CreateOffsetProperty(probeAssemblyParameters.IndexOffset, UltrasoundColors.PartIndexRulerColor);
			IsProbeIndexAxisOriented = CreateIsProbeIndexAxisOriented();
			// Runs last because it reads SkewAngle.Value, and it throws NotImplementedException if
			// the initial skew matches no ProbeSkewAngle member; the initial list holds only
			// Skew90 and Skew270.
			InitializeProbeSkewSelection(out _availableProbeSkewSelection);
		}

		/// <summary>
		/// The observable reads _isProbeIndexAxisOrientedValue through a lambda, and the field is
		/// set to true here with no other code in this class changing it, so the property starts
		/// and stays true. Both the observable and its wrapper are registered for disposal.
		/// </summary>
		private ValueProperty<Boolean> CreateIsProbeIndexAxisOriented()
		{
			_isProbeIndexAxisOrientedValue = true;
			var observableValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<Boolean>().SetValue(() => _isProbeIndexAxisOrientedValue, true).BuildResult("AssembledMechanicalSetting::CreateIsProbeIndexAxisOriented");
			_disposables.Add(observableValue);
			var presenterProperty = new ValueProperty<Boolean>(observableValue, new BaseUtil.Net.Lock.NotificationLock());
			_disposables.Add(presenterProperty);
			return presenterProperty;
		}

		/// <summary>
		/// Builds the skew property over the assembly's bounded skew value, with steps of 1, 10 and
		/// 100 and one decimal digit; every value change runs SetSkewCallback.
		/// </summary>
		private NumericProperty<Double> CreateAngleProperty(IBoundedValue<Double> sourceValue)
		{
			var values = new[] { 1.0, 10.0, 100.0 };
			var numericProperty = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<Double>().SetSourceValue(sourceValue).SetIncrementPreDefined(values).SetDecimalDigits(1).SetValueChangedCallback(SetSkewCallback).BuildResult("AssembledMechanicalSetting::CreateAngleProperty");
			_disposables.Add(numericProperty);
			return numericProperty;
		}	

		/// <summary>
		/// Maps the new numeric skew to its enum member and notifies only when that member differs
		/// from the cache. A write made by SetProbeSkewAngle updates the cache first, so it is not
		/// reported twice. Unlike that path, this one skips the available-list check and does not
		/// raise SkewAngleChanged.
		/// </summary>
		private void SetSkewCallback()
		{
			ProbeSkewAngle newProbeSkewAngle = GetProbeSkewAngle();
			if (_probeSkewSelectionValue == newProbeSkewAngle)
			{
				return;
			}
			_probeSkewSelectionValue = newProbeSkewAngle;
			_contextOrderConverterSkewChangeNotifier(newProbeSkewAngle);
		}

		/// <summary>
		/// Uses the distance unit selected when the property is built. Scan and index offsets both
		/// get SetScanOffsetCallback, so a change to either raises ScanOffsetChanged. A null color
		/// falls back to UltrasoundColors.Transparent.
		/// </summary>
		private NumericProperty<Double> CreateOffsetProperty(IBoundedValue<Double> sourceValue, Color? color = null)
		{
			var distanceValues = new[] { 0.01, 0.1, 1.0, 5.0 };
			var imperialValues = new[] { 0.001, 0.01, 0.05, 0.125 };
			var numericPropertyBuilder = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<Double>()
				.SetSourceValue(sourceValue)
				.SetValueChangedCallback(SetScanOffsetCallback)
				.AddUnitParameters(UnitType.Millimeter, distanceValues, 1.0, 2)
				.AddUnitParameters(UnitType.Inch, imperialValues, 0.125, 3)
				.SetUnit(Tool.Units.Instance.DistanceUnitType.ChoiceValue);
			var numericProperty = (color.HasValue) ? numericPropertyBuilder.SetColor(color.Value).BuildResult("AssembledMechanicalSetting::CreateOffsetProperty") : numericPropertyBuilder.SetColor(UltrasoundColors.Transparent).BuildResult("AssembledMechanicalSetting::CreateOffsetProperty");
			_disposables.Add(numericProperty);
			return numericProperty;
		}

		public event Action SkewAngleChanged;

		public event PropertyChangedEventHandler ScanOffsetChanged;

		/// <summary>
		/// Lets callers raise the index offset property's change notification on demand.
		/// </summary>
		public void NotifyIndexOffsetChanged()
		{
			_indexOffset.NotifyValuePropertyChanged();
		}
		/// <summary>
		/// Releases, through the shared composite, every property and observable built in the
		/// constructor.
		/// </summary>
		public void Dispose()
		{
			_disposables.Dispose();
		}

		/// <summary>
		/// With true the list becomes Skew0, Skew90, Skew180, Skew270; with false it becomes
		/// Skew90, Skew270. When IsSkew0Or180Supported returns false the list is left as it is. The
		/// current selection is not rechecked against the new list.
		/// </summary>
		public void ResetAvailableSkewAngles(Boolean includeAngles0And180)
		{
            if (!SkewUtils.IsSkew0Or180Supported())
            {
                return;
            }
			_availableProbeSkewSelection.Clear();
			UpdateAvailableProbeSkewSelection(_availableProbeSkewSelection, includeAngles0And180);
		}

		public IValueProperty<Boolean> IsProbeIndexAxisOriented { get; }

		public INumericProperty<Double> IndexOffset => _indexOffset;

		public INumericProperty<Double> ScanOffset { get; }

		public INumericProperty<Double> SkewAngle { get; }

		/// <summary>
		/// Exposes the live list, so callers see the changes ResetAvailableSkewAngles makes.
		/// </summary>
		public IEnumerable<ProbeSkewAngle> AvailableProbeSkew => _availableProbeSkewSelection;

		/// <summary>
		/// Reading converts SkewAngle.Value on every call rather than returning the cache, and
		/// throws when no member matches; writing compares against the cache.
		/// </summary>
		public ProbeSkewAngle ProbeSkewSelection
		{
			get => GetProbeSkewAngle();
			set => SetProbeSkewAngle(value, _probeSkewSelectionValue);
		}

		public Boolean IsProbeSkewSelectionReadOnly => SkewAngle.IsReadOnly;

		/// <summary>
		/// Ignores a value equal to the cache or absent from the available list. Otherwise the
		/// cache is updated before the enum's integer value is written to SkewAngle, so
		/// SetSkewCallback, if that write triggers it, finds no change.
		/// </summary>
		private void SetProbeSkewAngle(ProbeSkewAngle newProbeSkewAngle, ProbeSkewAngle previousProbeSkewAngle)
		{
			if (previousProbeSkewAngle == newProbeSkewAngle)
			{
				return;
			}
			if (!_availableProbeSkewSelection.Contains(newProbeSkewAngle))
			{
				return;
			}
			_probeSkewSelectionValue = newProbeSkewAngle;
			SkewAngle.Value = (Int32)_probeSkewSelectionValue;

			if (SkewAngleChanged != null)
			{
				SkewAngleChanged();
			}

			_contextOrderConverterSkewChangeNotifier(newProbeSkewAngle);
		}

		/// <summary>
		/// Raises the event with this object as sender and "Value" as the property name.
		/// </summary>
		private void SetScanOffsetCallback()
		{
			if (ScanOffsetChanged != null)
			{
				ScanOffsetChanged(this, new PropertyChangedEventArgs("Value"));
			}
		}

		/// <summary>
		/// Returns the first member whose integer value approximately equals SkewAngle.Value; for
		/// example, 270.0 yields the member whose integer value is 270. A value matching no member
		/// throws.
		/// </summary>
		private ProbeSkewAngle GetProbeSkewAngle()
		{
			Double value = SkewAngle.Value;
			foreach (var probeSkewAngle in GetAllProbeSkewAngles())
			{
				if (Comparison.AreApproximatelyEqual(value, (Int32)probeSkewAngle))
				{
					return probeSkewAngle;
				}
			}
			throw new NotImplementedException($"Probe skew of {value} degrees is not supported.");
		}

		/// <summary>
		/// Enum.GetValues lists members in order of their underlying values, which sets the order
		/// GetProbeSkewAngle tries them in.
		/// </summary>
		private static ProbeSkewAngle[] GetAllProbeSkewAngles()
		{
			return Enum.GetValues(typeof(ProbeSkewAngle)).Cast<ProbeSkewAngle>().ToArray();
		}

		private void InitializeProbeSkewSelection(out List<ProbeSkewAngle> availableProbeSkewSelection)
		{
			// Seeds the cache from the source value so that the first comparison in either skew
			// path is made against the real starting skew.
			_probeSkewSelectionValue = GetProbeSkewAngle();
			availableProbeSkewSelection = new List<ProbeSkewAngle>();
			UpdateAvailableProbeSkewSelection(availableProbeSkewSelection);
		}

		/// <summary>
		/// Appends Skew0 and Skew180 only when the flag is true, and Skew90 and Skew270 always, in
		/// the order 0, 90, 180, 270. It never clears the collection, so callers pass an empty one.
		/// </summary>
		private static void UpdateAvailableProbeSkewSelection(ICollection<ProbeSkewAngle> availableProbeSkewSelection, Boolean includeAngles0And180 = false)
		{
			if (includeAngles0And180)
			{
				availableProbeSkewSelection.Add(ProbeSkewAngle.Skew0);
			}
			availableProbeSkewSelection.Add(ProbeSkewAngle.Skew90);
			if (includeAngles0And180)
			{
				availableProbeSkewSelection.Add(ProbeSkewAngle.Skew180);
			}
			availableProbeSkewSelection.Add(ProbeSkewAngle.Skew270);
		}

		private readonly DisposableComposite _disposables;
		private readonly NumericProperty<Double> _indexOffset;
		private Boolean _isProbeIndexAxisOrientedValue;
		private readonly List<ProbeSkewAngle> _availableProbeSkewSelection;
		/// <summary>
		/// The last enum skew seen by either path; it is compared against to suppress duplicate
		/// notifications.
		/// </summary>
		private ProbeSkewAngle _probeSkewSelectionValue;
		private readonly Action<ProbeSkewAngle> _contextOrderConverterSkewChangeNotifier;
	}
}
