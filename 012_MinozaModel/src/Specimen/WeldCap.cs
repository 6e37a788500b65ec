/*
 * Presents a business weld cap's width and height as editable, unit-aware numeric properties. Each
 * property wraps the business bounded value and has separate millimetre and inch increment lists
 * and parameters. The starting unit comes from the global distance-unit choice. Callers can swap
 * the underlying business values, toggle read-only on both properties together, or seed the height
 * from a weld template.
 */
namespace Minoza.Model.Specimen;

using System.Collections.Generic;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using BusinessCore.Specimen;
using Tool;
using Diagnostic;

public class WeldCap : IWeldCap
{
	/// <summary>
	/// Increment choices offered per unit, shared by both properties.
	/// </summary>
	private static readonly IReadOnlyCollection<double> IncrementsMm = new[] { 0.01, 0.1, 1.0, 10.0 };
	private static readonly IReadOnlyCollection<double> IncrementsInch = new[] { 0.001, 0.005, 0.05, 0.5, 1.0 };

	private readonly NumericProperty<double> _width;
	private readonly NumericProperty<double> _height;

	public INumericProperty<double> Width => _width;
	public INumericProperty<double> Height => _height;


	public WeldCap(global::Minoza.BusinessCore.Specimen.IWeldCap businessCap)
	{
		_width = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
			.SetSourceValue(businessCap.Width)
			.AddUnitParameters(UnitType.Millimeter, IncrementsMm, 1, 2)
			.AddUnitParameters(UnitType.Inch, IncrementsInch, 0.05, 3)
			.SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
			.SetReadonly(false)
			.BuildResult($"{nameof(Width)}_Property");
		_width.UpdateDebugInformation(GetType().FullName);

		_height = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
			.SetSourceValue(businessCap.Height)
			.AddUnitParameters(UnitType.Millimeter, IncrementsMm, 0.1, 2)
			.AddUnitParameters(UnitType.Inch, IncrementsInch, 0.005, 3)
			.SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
			.SetReadonly(false)
			.BuildResult($"{nameof(Height)}_Property");
		_height.UpdateDebugInformation(GetType().FullName);
	}

	public void Dispose()
	{
		_width.Dispose();
		_height.Dispose();
	}

	public void SetReadOnly(bool isReadOnly)
	{
		_width.IsReadOnly = isReadOnly;
		_height.IsReadOnly = isReadOnly;
	}

	public void UpdateFromBusiness(global::Minoza.BusinessCore.Specimen.IWeldCap businessWeldCap)
	{
		// Rebinds both properties to another business cap's values instead of copying numbers.
		_width.BoundedValue = businessWeldCap.Width;
		_height.BoundedValue = businessWeldCap.Height;
	}

	public void SetCapHeightFromTemplate(WeldTemplate template)
	{
		// Template cap heights are in millimetres and null counts as 0; for example, 2.0 mm with
		// the height shown in inches becomes about 0.0787.
		_height.Value = UnitUtils.Convert(template.CapHeight ?? 0.0, UnitType.Millimeter, _height.Unit);
	}
}
