using BaseUtil.Net.Data;
using Minoza.BusinessCore.Data;

namespace Minoza.BusinessCore.FullMatrixCapture
{
  /// <summary>
  /// Zone of influence has the responsibility of:
  /// 1) managing the boundary that can affect a given point,
  /// 2) holding the focal laws to build that boundary,
  /// 3) determining the validity of a point in a defect record or inside the boundary, and
  /// 4) mapping the position because of 3D of FMC and Geometry.
  /// It only depend on phased array and geometry. It should not referenece to any view, curve etc.
  /// Zone of influence algorithm has two sub-component that is dynamic depending on resolution and 
  /// current zoom level. One is boundary calculator and another is validating point merger.
  /// </summary>
  public interface ITotalFocusingMethodZoneOfInfluence
  {
    /// <summary>
    /// Occured when the exising data object has changed to a new data object.
    /// </summary>
    event ZoneOfInfluenceChanged ZoneOfInfluenceChanged;

    /// <summary>
    /// x-axis of the image info.
    /// </summary>
    IReadOnlyAxis AmplitudeAxis { get; }

    /// <summary>
    /// y-axis of the image info. 
    /// It is the index along the scan. if the mincell length is 0.5, the index is 0, 0.5, 1 ...
    /// </summary>
    IReadOnlyAxis ScanAxis { get; }

    /// <summary>
    /// y-axis of the image info. 
    /// It is corresponding physical probe index along the scan excluding the skipped element if any.
    /// </summary>
    IReadOnlyAxis IndexAxis { get; }

    /// <summary>
    /// Z axis of the image info.
    /// It is depth or thickness or distance from the probe.
    /// </summary>
    IReadOnlyAxis DepthAxis { get; }

    /// <summary>
    /// Total point quantity between lower surface and upper surface.
    /// </summary>
    int TotalPointQuantity { get; }

    /// <summary>
    /// Amplitudes for points between lower and upper surface.
    /// It is not multiplied by boundary amplitude.
    /// </summary>
    double[,] Amplitudes { get; }

    /// <summary>
    /// Position tables consisting for each point between lower and upper surface.
    /// </summary>
    VolumePosition[,] Positions { get; }

    /// <summary>
    /// Sensitivity index from the current plane through surface to the boundary.
    /// &lt;0 means invalid. Zone-of-influence Fatal Error.
    /// =0 means Partially valid zone-of-influence.
    /// &gt;0 means Valid zone-of-influence.
    /// </summary>
    double SensitivityIndex { get; }

    /// <summary>
    /// This flag indicates that the algorithm needs to determine the update of zone of influence again.
    /// New point calculation cannot be done until this property become the false.
    /// </summary>
    bool NeedToRefresh { get; set; }
  }

  /// <summary>
  /// Delegate of Zone of influence changed event
  /// </summary>
  public delegate void ZoneOfInfluenceChanged();
}
