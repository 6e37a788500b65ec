/*
 * `WeldTemplate` holds a groove's optional geometry parameters, where null means the template does
 * not define that parameter. `WeldTemplateCollection` is a fixed list of seven templates, one per
 * template type. They are looked up either by type, or by weld type together with whether an
 * offset and a root are present. For the parameter lookup, list order decides which template wins.
 */
namespace Minoza.Model.Specimen;

using System.Collections.Generic;
using System.Linq;

public class WeldTemplate
{
	public WeldTemplateType Type { get; }
	public WeldType WeldType { get; }
	public double? FillAngle { get; set; }
	public double? HotPassAngle { get; set; }
	public double? LandForCrossPenetrationHeight { get; set; }
	public double? HotPassHeightRatio { get; set; }
	public double? RootAngle { get; set; }
	public double? RootHeightRatio { get; set; }
	public double? Offset { get; set; }
	public double? HazWidth { get; set; }
	public double? CapHeight { get; set; }
	public double? CapWidth { get; set; }

	public bool HasOffset => Offset.HasValue;
	/// <summary>
	/// Either root value alone counts, and a value of 0.0 also counts, so the `Erw` template has a
	/// root.
	/// </summary>
	public bool HasRoot => RootAngle.HasValue || RootHeightRatio.HasValue;
	/// <summary>
	/// Null ratios count as 0, e.g. `DoubleV` gives 0.5 + 0.5 = 1.0 and `J` gives 0.230769 +
	/// 0.153846 = 0.384615.
	/// </summary>
	public double TotalHeightRatio => HotPassHeightRatio.GetValueOrDefault() + RootHeightRatio.GetValueOrDefault();

	public WeldTemplate(WeldTemplateType templateType, WeldType weldType)
	{
		Type = templateType;
		WeldType = weldType;
	}
}

internal static class WeldTemplateCollection
{
	private static readonly List<WeldTemplate> Templates = new()
	{
		new WeldTemplate(WeldTemplateType.V, WeldType.VShape)
		{
			FillAngle = 0.0,
			HotPassAngle = 30.0,
			HotPassHeightRatio = 1.0, // 100%
			LandForCrossPenetrationHeight = 2.0,
			CapHeight = 2.0
		},
		new WeldTemplate(WeldTemplateType.DoubleV, WeldType.VShape)
		{
			FillAngle = 0.0,
			HotPassAngle = 30.0,
			HotPassHeightRatio = 0.5, // 50%
			LandForCrossPenetrationHeight = 2.0,
			RootAngle = 30.0,
			RootHeightRatio = 0.5,
			CapHeight = 2.0
		},
		new WeldTemplate(WeldTemplateType.VOffset, WeldType.VShape)
		{
			FillAngle = 0.0,
			HotPassAngle = 30.0,
			HotPassHeightRatio = 1.0, // 100%
			LandForCrossPenetrationHeight = 2.0,
			RootAngle = null,
			RootHeightRatio = null,
			Offset = 2.0,
			CapHeight = 2.0
		},
		new WeldTemplate(WeldTemplateType.DoubleVOffset, WeldType.VShape)
		{
			FillAngle = 0.0,
			HotPassAngle = 30.0,
			HotPassHeightRatio = 0.5, // 50%
			LandForCrossPenetrationHeight = 2.0,
			RootAngle = 30.0,
			RootHeightRatio = 0.5, // 50%
			Offset = 2.0,
			CapHeight = 2.0
		},
		new WeldTemplate(WeldTemplateType.U, WeldType.UShape)
		{
			FillAngle = 0.0,
			HotPassHeightRatio = 0.230769,
			LandForCrossPenetrationHeight = 2.0,
			CapHeight = 2.0
		},
		new WeldTemplate(WeldTemplateType.J, WeldType.UShape)
		{
			FillAngle = 0.0,
			HotPassHeightRatio = 0.230769,
			LandForCrossPenetrationHeight = 2.0,
			RootAngle = 30.0,
			RootHeightRatio = 0.153846,
			CapHeight = 2.0
		},
		new WeldTemplate(WeldTemplateType.Erw, WeldType.VShape)
		{
			FillAngle = 0.0,
			HotPassHeightRatio = 0.0,
			LandForCrossPenetrationHeight = 0.0,
			RootAngle = 0.0,
			RootHeightRatio = 0.0,
			CapHeight = 2.0
		}
	};

	/// <summary>
	/// `Single` throws `InvalidOperationException` if no template, or more than one, has the type;
	/// in this list each type appears once.
	/// </summary>
	public static WeldTemplate FromType(WeldTemplateType templateType)
	{
		return Templates.Single(template => template.Type == templateType);
	}

	/// <summary>
	/// Returns null when no combination matches, e.g. `UShape` with an offset. `VShape` with a root
	/// and no offset yields `DoubleV`, because it comes before `Erw`; `UShape` without a root gives
	/// `U`, and with a root gives `J`.
	/// </summary>
	public static WeldTemplate FromParameters(WeldType weldType, bool hasOffset, bool hasRoot)
	{
		return Templates.FirstOrDefault(template => template.WeldType == weldType && template.HasOffset == hasOffset &&
			template.HasRoot == hasRoot);
	}
}
