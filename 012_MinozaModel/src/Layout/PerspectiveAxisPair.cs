using System;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Utilities;

namespace Minoza.Model.Layout
{
  /// <summary>
  /// Defines a pair of orthogonal axes that represent the plane based on the current <see cref="Perspective"/>.
  /// Each object instantiates its own pair.
  /// </summary>
  internal sealed class PerspectiveAxisPair : IDisposable
  {
    private readonly AxisNumericLimits _scanAxisNumericLimits;
    private readonly AxisNumericLimits _indexAxisNumericLimits;
    private readonly AxisNumericLimits _depthAxisNumericLimits;
    private readonly IValueProperty<int> _heightPixelLimits;
    private readonly IValueProperty<int> _widthPixelLimits;
    private PropertyChangeActionTrigger _perspectiveActionTrigger;
    private PlanAxisPair _planAxis;

    /// <summary>
    /// Defines a constructor for a <see cref="PerspectiveAxisPair"/>.
    /// </summary>
    /// <param name="perspective">The value of the <see cref="Perspective"/>.</param>
    /// <param name="scanAxisNumericLimits">The scan specific <see cref="AxisNumericLimits"/>.</param>
    /// <param name="indexAxisNumericLimits">The index specific <see cref="AxisNumericLimits"/>.</param>
    /// <param name="depthAxisNumericLimits">The depth specific <see cref="AxisNumericLimits"/>.</param>
    /// <param name="heightPixelLimits">The height of the user's screen.</param>
    /// <param name="widthPixelLimits">The width of the user's screen.</param>
    public PerspectiveAxisPair(IValueProperty<Perspective> perspective, AxisNumericLimits scanAxisNumericLimits,
      AxisNumericLimits indexAxisNumericLimits, AxisNumericLimits depthAxisNumericLimits,
      IValueProperty<int> heightPixelLimits, IValueProperty<int> widthPixelLimits)
    {
      // Each perspective change rebuilds the mapping, pairing axes with screen dimensions as shown
      // below.
      _perspectiveActionTrigger =
        PropertyChangeActionTriggerFactory.CreateValueActionTrigger(perspective, OnPerspectiveChanged);
      _scanAxisNumericLimits = scanAxisNumericLimits;
      _indexAxisNumericLimits = indexAxisNumericLimits;
      _depthAxisNumericLimits = depthAxisNumericLimits;
      _heightPixelLimits = heightPixelLimits;
      _widthPixelLimits = widthPixelLimits;

      // The mapping is built immediately so a pair exists before the perspective first changes.
      UpdateMapping(perspective.Value);
    }

    /// <inheritdoc />
    public void Dispose()
    {
      _planAxis?.Dispose();
      _planAxis = null;
      _perspectiveActionTrigger?.Dispose();
      _perspectiveActionTrigger = null;
    }

    private void UpdateMapping(Perspective perspective)
    {
      // The old pair is disposed before the new one is built; this removes its adjustments and
      // unsubscribes it from the shared axis limits.
      _planAxis?.Dispose();

      switch (perspective)
      {
        case Perspective.Top:
          // Planar maps index to width and scan to height.
          var planarTopLeftToBottomRight = new AxisValueAndPixelPair(_indexAxisNumericLimits, _widthPixelLimits);
          var planarBottomLeftToTopRight = new AxisValueAndPixelPair(_scanAxisNumericLimits, _heightPixelLimits);
          _planAxis = new PlanAxisPair(planarTopLeftToBottomRight, planarBottomLeftToTopRight);
          break;
        case Perspective.TopAxisReversed:
          // Sectorial swaps the screen dimensions relative to planar: index to height, scan to
          // width.
          var sectorialTopLeftToBottomRight = new AxisValueAndPixelPair(_indexAxisNumericLimits, _heightPixelLimits);
          var sectorialBottomLeftToTopRight = new AxisValueAndPixelPair(_scanAxisNumericLimits, _widthPixelLimits);
          _planAxis = new PlanAxisPair(sectorialTopLeftToBottomRight, sectorialBottomLeftToTopRight);
          break;
        case Perspective.Side:
          // The CScan and DScan cases pair depth with height and differ only in which axis is
          // horizontal.
          var cScanTopLeftToBottomRight = new AxisValueAndPixelPair(_scanAxisNumericLimits, _widthPixelLimits);
          var cScanBottomLeftToTopRight = new AxisValueAndPixelPair(_depthAxisNumericLimits, _heightPixelLimits);
          _planAxis = new PlanAxisPair(cScanTopLeftToBottomRight, cScanBottomLeftToTopRight);
          break;
        case Perspective.End:
          var dScanTopLeftToBottomRight = new AxisValueAndPixelPair(_indexAxisNumericLimits, _widthPixelLimits);
          var dScanBottomLeftToTopRight = new AxisValueAndPixelPair(_depthAxisNumericLimits, _heightPixelLimits);
          _planAxis = new PlanAxisPair(dScanTopLeftToBottomRight, dScanBottomLeftToTopRight);
          break;
        case Perspective.ThreeDimensional:
          //We are not handling 3D yet
          _planAxis = null;
          break;
      }
    }

    private void OnPerspectiveChanged(Perspective perspective)
    {
      UpdateMapping(perspective);
    }
  }
}
