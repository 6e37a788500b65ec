using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout
{
	/// <summary>
	/// Interface specifying the available layout selectors in each probe mode.
	/// </summary>
	public interface ILayoutSelectors
	{
		/// <summary>
		/// Focal law sets layout selector.
		/// </summary>
		ILayoutSelector LayoutFocalLawSets { get; }

		/// <summary>
		/// Specimen layout selector.
		/// </summary>
		ILayoutSelector LayoutSpecimen { get; }

		/// <summary>
		/// Probe layout selector.
		/// </summary>
		ILayoutSelector LayoutProbe { get; }

		/// <summary>
		/// Gets whether the group probe visualization mode is current, or not.
		/// </summary>
		IValueProperty<bool> IsGroupProbeVisualizationModeCurrent { get; }
	}
}
