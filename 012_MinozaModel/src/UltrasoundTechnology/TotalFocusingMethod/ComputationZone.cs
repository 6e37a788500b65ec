/*
 * Presents a total focusing method computation zone as numeric properties with distance units, and
 * forwards the zone's change event, status queries and Adjust requests. Each property is bound to
 * a value of the business zone, so edits and updates pass through them. The static helpers map
 * between a surface index position and a column index on the index axis, which is divided evenly
 * between IndexOffsetMinimum and IndexOffsetMaximum into IndexOffsetCount columns. The instance
 * overloads read those three values from the zone at call time. Dispose must be called to
 * unsubscribe from the zone and release every property.
 */
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value.Data;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using BaseUtil.Net.Unit;
using System;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Diagnostic;
using Minoza.Model.Tool;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Math;
using FoundationCLI.Geometry3D;

namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
  internal sealed class ComputationZone : IComputationZone, IDisposable
  {
    #region Members

    /// <summary>
    /// Every property and helper reads from this zone; it must not be null, since the constructor
    /// uses it without a check.
    /// </summary>
    private readonly ITotalFocusingMethodComputationZone _businessZone;

    private readonly NumericProperty<double>             _scanOffset;
    private readonly NumericProperty<double>             _scanMaximum;
    private readonly NumericProperty<double>             _indexMinimum;
    private readonly NumericProperty<double>             _indexMaximum;
    private readonly NumericProperty<double>             _volumetricIndexMinimum;
    private readonly NumericProperty<double>             _volumetricIndexMaximum;
    private readonly NumericProperty<double>             _indexStep;
    private readonly NumericProperty<int>                _indexCount;
    private readonly NumericProperty<double>             _depthMinimum;
    private readonly NumericProperty<double>             _depthMaximum;
    private readonly NumericProperty<double>             _volumetricDepthMinimum;
    private readonly NumericProperty<double>             _volumetricDepthMaximum;
    private readonly NumericProperty<double>             _depthStep;
    private readonly NumericProperty<int>                _depthCount;
    private readonly NumericProperty<double>             _step;
    #endregion

    #region Public properties

    public INumericProperty<double>  ScanOffset
    {
      get
      {
        return _scanOffset;
      }
    }

    public INumericProperty<double>  IndexMinimum
    {
      get
      {
        return _indexMinimum;
      }
    }

    public INumericProperty<double>  IndexMaximum
    {
      get
      {
        return _indexMaximum;
      }
    }
    public INumericProperty<double>  VolumetricIndexMinimum
    {
      get
      {
        return _volumetricIndexMinimum;
      }
    }

    public INumericProperty<double>  VolumetricIndexMaximum
    {
      get
      {
        return _volumetricIndexMaximum;
      }
    }
    public INumericProperty<double>  IndexStep
    {
      get
      {
        return _indexStep;
      }
    }

    public INumericProperty<int>     IndexCount
    {
      get
      {
        return _indexCount;
      }
    }

    public INumericProperty<double>  DepthMinimum
    {
      get
      {
        return _depthMinimum;
      }
    }

    public INumericProperty<double>  DepthMaximum
    {
      get
      {
        return _depthMaximum;
      }
    }

    public INumericProperty<double>  VolumetricDepthMinimum
    {
      get
      {
        return _volumetricDepthMinimum;
      }
    }

    public INumericProperty<double>  VolumetricDepthMaximum
    {
      get
      {
        return _volumetricDepthMaximum;
      }
    }

    public INumericProperty<double>  DepthStep
    {
      get
      {
        return _depthStep;
      }
    }

    public INumericProperty<int>     DepthCount
    {
      get
      {
        return _depthCount;
      }
    }

    public INumericProperty<double>  Step
    {
      get
      {
        return _step;
      }
    }
    #endregion

    #region Public events

    public event EventHandler  ComputationZoneChanged;
    #endregion

    internal static double[] DefaultMetricIncrements = { 0.01, 0.1, 1.0 };
    internal static double[] DefaultImperialIncrements = { 0.001, 0.005, 0.05, 0.5, 1.0 };

    public ComputationZone(ITotalFocusingMethodComputationZone businessZone)
    {
      _businessZone     = businessZone;

      // Build properties
      _scanOffset       = GetDoublePropertyBuilder().SetSourceValue(_businessZone.ScanOffset      ).BuildResult("ScanOffset_Property");
      // This property has no public accessor; it is only built here and released in Dispose.
      _scanMaximum      = GetDoublePropertyBuilder().SetSourceValue(_businessZone.ScanOffset   ).BuildResult("ScanOffset_Property");

      _indexMinimum     = GetDoublePropertyBuilder().SetSourceValue(_businessZone.IndexOffsetMinimum).BuildResult("IndexMinimum_Property");
      // Debug information is recorded only for the minimum, maximum and step properties of index
      // and depth.
      _indexMinimum.UpdateDebugInformation(this.GetType().FullName, ".ctor");

      _indexMaximum     = GetDoublePropertyBuilder().SetSourceValue(_businessZone.IndexOffsetMaximum).BuildResult("IndexMaximum_Property");
      _indexMaximum.UpdateDebugInformation(this.GetType().FullName, ".ctor");

      _volumetricIndexMinimum     = GetDoublePropertyBuilder().SetSourceValue(_businessZone.VolumetricIndexOffsetMinimum).BuildResult("IndexMinimum_Property");
      _volumetricIndexMaximum     = GetDoublePropertyBuilder().SetSourceValue(_businessZone.VolumetricIndexOffsetMaximum).BuildResult("IndexMaximum_Property");

      _indexStep        = GetDoublePropertyBuilder().SetSourceValue(_businessZone.IndexOffsetStep   ).BuildResult("IndexStep_Property"   );
      _indexCount       = GetIntPropertyBuilder   ().SetSourceValue(_businessZone.IndexOffsetCount  ).BuildResult("IndexCount_Property"  );

      _depthMinimum     = GetDoublePropertyBuilder().SetSourceValue(_businessZone.DepthOffsetMinimum).BuildResult("DepthMinimum_Property");
      _depthMinimum.UpdateDebugInformation(this.GetType().FullName, ".ctor");

      _depthMaximum     = GetDoublePropertyBuilder().SetSourceValue(_businessZone.DepthOffsetMaximum).BuildResult("DepthMaximum_Property");
      _depthMaximum.UpdateDebugInformation(this.GetType().FullName, ".ctor");

      _volumetricDepthMinimum     = GetDoublePropertyBuilder().SetSourceValue(_businessZone.VolumetricDepthOffsetMinimum).BuildResult("VolumetricDepthMinimum_Property");
      _volumetricDepthMaximum     = GetDoublePropertyBuilder().SetSourceValue(_businessZone.VolumetricDepthOffsetMaximum).BuildResult("VolumetricDepthMaximum_Property");

      _depthStep        = GetDoublePropertyBuilder().SetSourceValue(_businessZone.DepthOffsetStep   ).BuildResult("DepthStep_Property"   );
      _depthCount       = GetIntPropertyBuilder   ().SetSourceValue(_businessZone.DepthOffsetCount  ).BuildResult("DepthCount_Property"  );

      _step             = GetDoublePropertyBuilder().SetSourceValue(_businessZone.Step            ).BuildResult("Step_Property");
      _step.UpdateDebugInformation(this.GetType().FullName, ".ctor");

      // Removed in Dispose; until then the zone keeps this object alive through the handler.
      _businessZone.ComputationZoneChanged += BusinessComputationZoneChanged;
    }

    private static NumericPropertyBuilder<int> GetIntPropertyBuilder()
    {
      // Integer properties such as the counts get no unit, unlike the double properties.
      return PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<int>(DiagnosticSingleton.HandlePropertyLogging, "GetIntPropertyBuilder");
    }

    private static NumericPropertyBuilder<double> GetDoublePropertyBuilder()
    {
      // Each double property gets the current distance unit plus separate millimeter and inch
      // parameter sets, taken from the metric and imperial increment arrays.
      return
        PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance
          <double>(DiagnosticSingleton.HandlePropertyLogging, "GetDoublePropertyBuilder")
          .SetUnit(Tool.Units.Instance.DistanceUnitType.ChoiceValue)
          .AddUnitParameters(UnitType.Millimeter, DefaultMetricIncrements, 1.0, 2)
          .AddUnitParameters(UnitType.Inch, DefaultImperialIncrements, 0.05, 4);
    }
    public void Dispose()
    {
      // The event is removed before the properties are released, so a late zone change cannot
      // reach this object while its properties are being disposed.
      _businessZone.ComputationZoneChanged -= BusinessComputationZoneChanged;
      _scanOffset?.Dispose();
      _scanMaximum?.Dispose();
      _indexMinimum?.Dispose();
      _indexMaximum?.Dispose();
      _volumetricIndexMinimum?.Dispose();
      _volumetricIndexMaximum?.Dispose();
      _indexStep?.Dispose();
      _indexCount?.Dispose();
      _depthMinimum?.Dispose();
      _depthMaximum?.Dispose();
      _volumetricDepthMinimum?.Dispose();
      _volumetricDepthMaximum?.Dispose();
      _depthStep?.Dispose();
      _depthCount?.Dispose();
      _step?.Dispose();
    }

    private void BusinessComputationZoneChanged()
    {
      ComputationZoneChanged?.Invoke(this, EventArgs.Empty);
    }

    public IComputationZoneStatus GetStatus()
    {
      // Each call wraps a fresh status from the business zone; nothing is cached.
      return new ComputationZoneStatus(_businessZone.GetStatus());
    }

    public void Adjust(NumericValueData<double> partialZoneMinIndex, NumericValueData<double> partialZoneMaxIndex)
    {
      _businessZone.Adjust(partialZoneMinIndex, partialZoneMaxIndex);
    }

    /// <summary>
    /// Uses the zone's current limits and count, so the result changes whenever the zone is
    /// adjusted.
    /// </summary>
    public int FindNearestColumnIndex(double surfaceIndexPosition)
    {
      return FindNearestColumnIndex(
        _businessZone.IndexOffsetMinimum.Value,
        _businessZone.IndexOffsetMaximum.Value,
        _businessZone.IndexOffsetCount.Value,
        surfaceIndexPosition);
    }
    
    public static int FindNearestColumnIndex(double indexMinimum, double indexMaximum, int indexCount, double surfaceIndexPosition)
    {
      // Positions outside the range are clamped to the first or last column instead of failing.
      if ( surfaceIndexPosition < indexMinimum )
        return 0;
      if ( surfaceIndexPosition > indexMaximum )
        return indexCount - 1;

      double distanceFromStart  = surfaceIndexPosition - indexMinimum;
      double indexStep          = GetRealIndexStep(indexMinimum, indexMaximum, indexCount);

      // The distance in steps is rounded to a whole number. For example, minimum 0, maximum 10 and
      // count 5 give a step of 2.5, so position 5.0 gives 2 and position 12 is clamped to 4.
      return (int)Rounding.RoundToResolution(distanceFromStart / indexStep, 1.0);
    }

    public double GetRealIndexStep()
    {
      return GetRealIndexStep(_businessZone.IndexOffsetMinimum.Value, _businessZone.IndexOffsetMaximum.Value, _businessZone.IndexOffsetCount.Value);
    }

    public static double GetRealIndexStep(double indexMinimum, double indexMaximum, int indexCount)
    {
      // The step covers count - 1 gaps between count columns, so both limits lie on a column. With
      // a count of 1 this is a double division by zero, which gives infinity or NaN and does not
      // throw.
      return (indexMaximum - indexMinimum) / (indexCount - 1);
    }

    public double GetSurfaceIndexPositionFromColumnIndex(int columnIndex)
    {
      return GetSurfaceIndexPositionFromColumnIndex(
        _businessZone.IndexOffsetMinimum.Value,
        _businessZone.IndexOffsetMaximum.Value,
        _businessZone.IndexOffsetCount.Value,
        columnIndex);
    }

    public static double GetSurfaceIndexPositionFromColumnIndex(double indexMinimum, double indexMaximum, int indexCount, int columnIndex)
    {
      double indexStep = GetRealIndexStep(indexMinimum, indexMaximum, indexCount);

      // Inverse of FindNearestColumnIndex: with minimum 0, maximum 10 and count 5, column 3 maps
      // to 0 + 3 * 2.5 = 7.5. Column indexes are not clamped here.
      return indexMinimum + columnIndex * indexStep;
    }

    /// <summary>
    /// The point has 0 as its first coordinate, the column's index position as its second and the
    /// zone's minimum depth as its third; the maximum-depth variant below differs only in the
    /// depth.
    /// </summary>
    public Point GetSurfacePointForColumnAtMinimumDepth(int columnIndex)
    {
      double indexPosition = GetSurfaceIndexPositionFromColumnIndex(columnIndex);
      return new Point(0, indexPosition, _businessZone.DepthOffsetMinimum.Value);
    }

    public Point GetSurfacePointForColumnAtMaximumDepth(int columnIndex)
    {
      double indexPosition = GetSurfaceIndexPositionFromColumnIndex(columnIndex);
      return new Point(0, indexPosition, _businessZone.DepthOffsetMaximum.Value);
    }
  }
}
