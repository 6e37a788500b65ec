/*
 * Holds the amplitude and distance (thickness) palette bounds for display as linked numeric
 * properties, plus a choice of distance palette mode. Each pair of start and end values lives in
 * plain fields, and the start, end and range properties read and write those fields through
 * delegates. Start is clipped to the end and end to the start, so the two cannot cross. A range
 * value is applied by moving the end to start plus range. The distance properties exist only while
 * thickness settings are present: SetThicknessSettings rebuilds or clears them, and
 * OnUnitSystemChanged only retargets their display units.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Display.Palette;

internal sealed class PalettesState : IPalettesState, IDisposable
{
	private const double DistancePaletteResolutionInMeter = 1E-05;

	private readonly SimpleNumericProperty<double> _amplitudePaletteStart;

	private readonly SimpleNumericProperty<double> _amplitudePaletteEnd;

	private readonly SimpleNumericProperty<double> _amplitudePaletteRange;

	private SimpleNumericProperty<double>? _distancePaletteStart;

	private SimpleNumericProperty<double>? _distancePaletteEnd;

	private SimpleNumericProperty<double>? _distancePaletteRange;

	private readonly ChoiceProperty<CScanPaletteMode> _distancePaletteMode;

	private readonly Func<double> _getMinimumPalette;

	private readonly Func<double> _getMaximumPalette;

	private IThicknessSettings? _thicknessSettings;

	/// <summary>
	/// Amplitude defaults are 0 and 100; the start is clipped against this end value when it is
	/// created, so the end needs its value before the start property is built.
	/// </summary>
	private double _amplitudePaletteStartValue = 0.0;

	private double _amplitudePaletteEndValue = 100.0;

	/// <summary>
	/// Distance values are kept in metres, derived from the thickness settings each time the
	/// distance properties are rebuilt.
	/// </summary>
	private double _distancePaletteStartValue;

	private double _distancePaletteEndValue;

	public INumericProperty<double> AmplitudePaletteStart => _amplitudePaletteStart;

	public INumericProperty<double> AmplitudePaletteEnd => _amplitudePaletteEnd;

	public INumericProperty<double> AmplitudePaletteRange => _amplitudePaletteRange;

	public INumericProperty<double> DistancePaletteStart => _distancePaletteStart;

	public INumericProperty<double> DistancePaletteEnd => _distancePaletteEnd;

	public INumericProperty<double> DistancePaletteRange => _distancePaletteRange;

	public IChoiceProperty<CScanPaletteMode> DistancePaletteMode => _distancePaletteMode;

	/// <summary>
	/// Amplitude start must be created before end, because each clips against the other's current
	/// field; range comes last because it only reads those fields.
	/// </summary>
	internal PalettesState(IThicknessSettings? thicknessSettings, Func<double> getMinimumPalette, Func<double> getMaximumPalette, UnitSystem unitSystem)
	{
		_getMinimumPalette = getMinimumPalette;
		_getMaximumPalette = getMaximumPalette;
		_thicknessSettings = thicknessSettings;
		UnitParameters<double> standardPercentParameters = DefaultUnitParameters.GetStandardPercentParameters();
		_amplitudePaletteStart = CreateAmplitudePaletteStart(standardPercentParameters);
		_amplitudePaletteEnd = CreateAmplitudePaletteEnd(standardPercentParameters);
		_amplitudePaletteRange = CreateAmplitudePaletteRange(standardPercentParameters);
		SetThicknessSettings(thicknessSettings, unitSystem);
		_distancePaletteMode = CreateDistancePaletteMode();
	}

	public void Dispose()
	{
		// Only the mode property is disposed; the numeric properties are left as they are.
		_distancePaletteMode?.Dispose();
	}

	/// <summary>
	/// A non-null argument rebuilds all three distance properties, which resets the start and end
	/// to the settings' current thickness values. A null argument clears them, so the Distance*
	/// accessors then return null.
	/// </summary>
	public void SetThicknessSettings(IThicknessSettings? thicknessSettings, UnitSystem unitSystem)
	{
		_thicknessSettings = thicknessSettings;
		if (thicknessSettings != null)
		{
			UnitParameters<double> standardDistanceParameters = DefaultUnitParameters.GetStandardDistanceParameters(unitSystem);
			_distancePaletteStart = CreateDistancePaletteStart(standardDistanceParameters);
			_distancePaletteEnd = CreateDistancePaletteEnd(standardDistanceParameters);
			_distancePaletteRange = CreateDistancePaletteRange(standardDistanceParameters);
		}
		else
		{
			_distancePaletteStart = null;
			_distancePaletteEnd = null;
			_distancePaletteRange = null;
		}
	}

	/// <summary>
	/// Nothing happens when there are no thickness settings; otherwise only the display unit
	/// changes, and the stored metre values stay unchanged.
	/// </summary>
	public void OnUnitSystemChanged(UnitSystem unitSystem)
	{
		if (_distancePaletteStart != null)
		{
			UnitParameters<double> standardDistanceParameters = DefaultUnitParameters.GetStandardDistanceParameters(unitSystem);
			_distancePaletteStart!.UpdateUnitParameters(standardDistanceParameters);
			_distancePaletteEnd.UpdateUnitParameters(standardDistanceParameters);
			_distancePaletteRange.UpdateUnitParameters(standardDistanceParameters);
		}
	}

	private SimpleNumericProperty<double> CreateAmplitudePaletteStart(UnitParameters<double> unitParameters)
	{
		// With the defaults this is Clip(0, minimum palette, 100) rounded to 0.01, so a minimum
		// above 0 raises the starting value.
		_amplitudePaletteStartValue = ClipToAllowedAmplitudeStart(_amplitudePaletteStartValue);
		return new SimpleNumericProperty<double>(() => _amplitudePaletteStartValue, delegate(double value)
		{
			double clippedValue = ClipToAllowedAmplitudeStart(value);
			// A value that clips and rounds to the current one causes no update and no range
			// notification.
			if (!Comparison.AreApproximatelyEqual(_amplitudePaletteStartValue, clippedValue))
			{
				_amplitudePaletteStartValue = clippedValue;
				_amplitudePaletteRange.NotifyValuePropertyChanged();
			}
		}, _getMinimumPalette, _getMaximumPalette, () => false, unitParameters);
	}

	private SimpleNumericProperty<double> CreateAmplitudePaletteEnd(UnitParameters<double> unitParameters)
	{
		_amplitudePaletteEndValue = ClipToAllowedAmplitudeEnd(_amplitudePaletteEndValue);
		return new SimpleNumericProperty<double>(() => _amplitudePaletteEndValue, delegate(double value)
		{
			double clippedValue = ClipToAllowedAmplitudeEnd(value);
			if (!Comparison.AreApproximatelyEqual(_amplitudePaletteEndValue, clippedValue))
			{
				_amplitudePaletteEndValue = clippedValue;
				_amplitudePaletteRange.NotifyValuePropertyChanged();
			}
		}, _getMinimumPalette, _getMaximumPalette, () => false, unitParameters);
	}

	private SimpleNumericProperty<double> CreateAmplitudePaletteRange(UnitParameters<double> unitParameters)
	{
		// Reads as end minus start: with start 20 and end 80 the range is 60. Writing 90 requests
		// end 110, which the end setter clips to the maximum palette, for example 100, leaving a
		// range of 80.
		return new SimpleNumericProperty<double>(() => _amplitudePaletteEndValue - _amplitudePaletteStartValue, delegate(double value)
		{
			_amplitudePaletteEnd!.Value = _amplitudePaletteStartValue + value;
		}, () => 0.0, () => 200.0, () => false, unitParameters);
	}

	private SimpleNumericProperty<double> CreateDistancePaletteStart(UnitParameters<double> unitParameters)
	{
		double conversionFactor = GetConversionFactor();
		// The thickness minimum is scaled to metres by the factor for the settings' unit, then
		// rounded to 1E-05.
		_distancePaletteStartValue = Rounding.RoundToResolutionLikeMXU42(conversionFactor * _thicknessSettings!.ThicknessMinimum!.Value, 1E-05);
		return new SimpleNumericProperty<double>(() => _distancePaletteStartValue, delegate(double value)
		{
			// The start may not go below the converted thickness minimum or above the current end.
			double clippedValue = Clipping.Clip(value, GetThicknessMinimum(), _distancePaletteEndValue);
			clippedValue = Rounding.RoundToResolution(clippedValue, 1E-05);
			if (!Comparison.AreApproximatelyEqual(_distancePaletteStartValue, clippedValue))
			{
				_distancePaletteStartValue = clippedValue;
				_distancePaletteRange.NotifyValuePropertyChanged();
			}
		}, GetThicknessMinimum, GetThicknessMaximum, () => false, unitParameters);
	}

	private SimpleNumericProperty<double> CreateDistancePaletteEnd(UnitParameters<double> unitParameters)
	{
		double conversionFactor = GetConversionFactor();
		_distancePaletteEndValue = Rounding.RoundToResolutionLikeMXU42(conversionFactor * _thicknessSettings!.ThicknessMaximum!.Value, 1E-05);
		return new SimpleNumericProperty<double>(() => _distancePaletteEndValue, delegate(double value)
		{
			SetDistancePaletteEnd(value, raiseRangeChanged: true);
		}, GetThicknessMinimum, GetThicknessMaximum, () => false, unitParameters);
	}

	private SimpleNumericProperty<double> CreateDistancePaletteRange(UnitParameters<double> unitParameters)
	{
		// The range is recomputed from the stored start and end on every read, not stored itself.
		return new SimpleNumericProperty<double>(() => Rounding.RoundToResolutionLikeMXU42(_distancePaletteEndValue - _distancePaletteStartValue, 1E-05), delegate(double valueInMeter)
		{
			double value = _distancePaletteStartValue + valueInMeter;
			// The range notification is suppressed here, and the end is notified by hand because
			// its value changed without going through its own setter.
			SetDistancePaletteEnd(value, raiseRangeChanged: false);
			_distancePaletteEnd!.NotifyValuePropertyChanged();
		}, GetThicknessMinimum, GetThicknessMaximum, () => false, unitParameters);
	}

	private static ChoiceProperty<CScanPaletteMode> CreateDistancePaletteMode()
	{
		// Offers two modes, Compression and Exclusion, with Compression selected at first.
		ChoiceValue<CScanPaletteMode> sourceValue = new ChoiceValueBuilder<CScanPaletteMode>("CreateDistancePaletteMode").SetValue(CScanPaletteMode.Compression).SetAvailableItemsLocal(new List<CScanPaletteMode> { CScanPaletteMode.Compression, CScanPaletteMode.Exclusion }).BuildResult();
		return new ChoicePropertyBuilder<CScanPaletteMode>("CreateDistancePaletteMode").SetSourceValue(sourceValue).BuildResult();
	}

	private void SetDistancePaletteEnd(double value, bool raiseRangeChanged)
	{
		// The end is kept between the current start and the converted thickness maximum, then
		// rounded to 1E-05 metres.
		double clippedValue = Clipping.Clip(value, _distancePaletteStartValue, GetThicknessMaximum());
		clippedValue = Rounding.RoundToResolution(clippedValue, 1E-05);
		if (!Comparison.AreApproximatelyEqual(_distancePaletteEndValue, clippedValue))
		{
			_distancePaletteEndValue = clippedValue;
			if (raiseRangeChanged)
			{
				_distancePaletteRange.NotifyValuePropertyChanged();
			}
		}
	}

	private double GetThicknessMinimum()
	{
		// The property bounds use the Minimum of the minimum setting and the Maximum of the
		// maximum setting, not their current values.
		return Rounding.RoundToResolutionLikeMXU42(GetConversionFactor() * _thicknessSettings!.ThicknessMinimum!.Minimum, 1E-05);
	}

	private double GetThicknessMaximum()
	{
		return Rounding.RoundToResolutionLikeMXU42(GetConversionFactor() * _thicknessSettings!.ThicknessMaximum!.Maximum, 1E-05);
	}

	private double GetConversionFactor()
	{
		// Both bounds use the unit of ThicknessMinimum, so the minimum and maximum settings are
		// scaled by the same factor.
		return UnitUtils.GetConversionFactor(_thicknessSettings!.ThicknessMinimum!.Unit, UnitType.Meter);
	}

	private double ClipToAllowedAmplitudeStart(double value)
	{
		// Amplitude values are rounded to 0.01 after clipping, unlike the 1E-05 used for
		// distances.
		return Rounding.RoundToResolution(Clipping.Clip(value, _getMinimumPalette(), _amplitudePaletteEndValue), 0.01);
	}

	private double ClipToAllowedAmplitudeEnd(double value)
	{
		return Rounding.RoundToResolution(Clipping.Clip(value, _amplitudePaletteStartValue, _getMaximumPalette()), 0.01);
	}
}
