using System;
using BaseUtil.Net.Data;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Utils;
namespace Minoza.BusinessCore.DataArea
{
  internal class PatchAxis : IPatchAxis
  {
    public double Start { get { return _start; } }

    /// <summary>
    /// Range runs from the first cell to the last: 401 cells at resolution 1 give (401 - 1) * 1 =
    /// 400, and End is Start plus that.
    /// </summary>
    public double Range { get { return GetRange(_cellQuantity, _cellResolution); } }

    public double End { get { return _start + Range; } }

    /// <summary>
    /// Resolution spans one step of cells; a cell resolution of 0.5 with a step of 2 cells gives 1.
    /// </summary>
    public double Resolution { get { return _cellResolution * _cellQuantityResolution; } }

    public int CellQuantity { get { return _cellQuantity; } }

    public int CellQuantityResolution { get { return _cellQuantityResolution; } }

    public double MinimumResolution { get { return _minimumResolution; } }

    public double MaximumResolution { get { return _maximumResolution; } }

    public double CellResolution { get { return _cellResolution; } }

    public bool IsEmpty { get { return false; } }

    public event Action<object> Changed;

    public event Action CellResolutionChanged;

    public UnitType Unit { get { return UnitType.None; } }

    public bool LinearAtZero { get { return _linearAtZero; } }

    public bool IsIndexStartReferencedToZero { get { return _isIndexStartReferencedToZero; } }

    public int Count { get { return CellQuantity; } }

    private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;

    private AxisChangeListener _changeListener;

    /// <summary>
    /// These bounds are in cells; AdjustCellQuantity snaps them inward to the step before clipping.
    /// </summary>
    private int _minimumCellQuantity;
    private int _maximumCellQuantity;
    private IPipelineController _pipelineController;

    private double _start;
    private double _cellResolution;

    private int _cellQuantity;
    private int _cellQuantityResolution;

    private double _minimumResolution;
    private double _maximumResolution;

    /// <summary>
    /// When set, SetCellQuantityResolution treats its argument as a minimum count rather than a
    /// step.
    /// </summary>
    private bool _linearAtZero;

    private bool _isIndexStartReferencedToZero;

    /// <summary>
    /// False in the Analysis state: counts then skip step and bound adjusting, and
    /// InternalSetResolution does nothing.
    /// </summary>
    private bool _adjustCellQuantity;

    public PatchAxis(double start, double resolution, int cellQuantity, int minimumCellQuantity, int maximumCellQuantity,
      int cellQuantityResolution, double minimumResolution, double maximumResolution, ISetupChangedEventRaiser setupChangedEventRaiser, bool adjustCellQuantity)
    {
      // Non-positive values, and a resolution or count outside its bounds, throw
      // ArgumentException, so a new axis starts within its bounds.
      if (resolution <= 0)
      {
        throw new ArgumentException("resolution");
      }

      if (cellQuantity < minimumCellQuantity)
      {
        throw new ArgumentException("cellQuantity");
      }

      if (cellQuantity > maximumCellQuantity)
      {
        throw new ArgumentException("cellQuantity");
      }

      if (cellQuantityResolution <= 0)
      {
        throw new ArgumentException("cellQuantityResolution");
      }

      if (minimumResolution <= 0)
      {
        throw new ArgumentException("minimumResolution");
      }

      if (resolution < minimumResolution)
      {
        throw new ArgumentException("resolution");
      }

      if (resolution > maximumResolution)
      {
        throw new ArgumentException("resolution");
      }

      _start = start;
      _cellResolution = resolution;
      _cellQuantity = cellQuantity;
      _minimumCellQuantity = minimumCellQuantity;
      _maximumCellQuantity = maximumCellQuantity;
      _cellQuantityResolution = cellQuantityResolution;
      _minimumResolution = minimumResolution;
      _maximumResolution = maximumResolution;
      _setupChangedEventRaiser = setupChangedEventRaiser;
      _adjustCellQuantity = adjustCellQuantity;
    }

    public void SetStart(double start)
    {
      if (Comparison.AreApproximatelyEqual(start, _start))
      {
        return;
      }

      // Only the start moves; the count and resolution stay, so End shifts by the same amount and
      // both listeners are told.
      _start = start;

      using (_pipelineController?.StopStartScopeFactory.GetScopeFromAccessor())
      {

        RaiseChanged();
        _setupChangedEventRaiser?.RaiseSetupChangedEvent();
        _changeListener?.InvokeStartChanged();
        _changeListener?.InvokeEndChanged();
      }
    }

    public void SetEnd(double end)
    {
      if (Comparison.AreApproximatelyEqual(end, End))
      {
        return;
      }

      var range = end - _start;
      // The count is rounded up so the new End reaches at least the requested value: start 0,
      // resolution 1 and end 10.2 give ceil(10.2) + 1 = 12 cells, ending at 11.
      var cellQuantity = GetCellQuantity(range, _cellResolution, ceil: true);

      // If the rounded count equals the current one, nothing is raised, even though End differed
      // from the request.
      if (InternalSetCellQuantity(cellQuantity).CellQuantityChanged)
      {
        RaiseCellQuantityChanged();
        _setupChangedEventRaiser?.RaiseSetupChangedEvent();
        _changeListener?.InvokeEndChanged();
      }
    }

    public void SetResolution(double resolution)
    {
      // Compared with the overall Resolution, not CellResolution, because the argument is the
      // grouped value.
      if (Comparison.AreApproximatelyEqual(resolution, Resolution))
      {
        return;
      }

      InternalSetResolution(resolution);
    }
    public void SetMaximumCellQuantity(int maximumCellQuantity)
    {
      if (maximumCellQuantity <= 0)
      {
        return;
      }

      _maximumCellQuantity = maximumCellQuantity;
      // Lowers the minimum if it is above the new maximum, so the minimum never exceeds the
      // maximum.
      _minimumCellQuantity = Math.Min(_minimumCellQuantity, _maximumCellQuantity);

      UpdateCellQuantity();
    }

    public void SetCellQuantityResolution(int cellQuantityResolution)
    {
      if (cellQuantityResolution <= 0)
      {
        return;
      }

      // A step above the maximum count would floor the maximum to zero in AdjustCellQuantity, so
      // it is ignored.
      if (cellQuantityResolution > _maximumCellQuantity)
      {
        return;
      }

      // Linear at zero, the argument is a required cell count: it becomes the minimum while the
      // step drops to 1, so 11 clips the count up to at least 11.
      if (_linearAtZero)
      {
        _minimumCellQuantity = cellQuantityResolution;
        _cellQuantityResolution = 1;
      }
      else
      {
        _cellQuantityResolution = Math.Max(cellQuantityResolution, 1);
      }

      UpdateCellQuantity();
    }

    public void SetCellQuantity(int cellQuantity)
    {
      // There is no equality check here: the adjusted count is stored and Changed fires even when
      // the count is the same, without a stop/start scope or setup-changed event.
      var adjustedCellQuantity = AdjustCellQuantity(cellQuantity);
      _cellQuantity = adjustedCellQuantity;
      RaiseCellQuantityChanged();
    }

    public void SetResolutionBoundaries(double minimumResolution, double maximumResolution)
    {
      if (minimumResolution <= 0 || maximumResolution <= 0 || minimumResolution > maximumResolution)
      {
        return;
      }

      _minimumResolution = minimumResolution;
      _maximumResolution = maximumResolution;

      // Re-applies the current resolution so it is clamped into the new bounds and the count is
      // recomputed.
      InternalSetResolution(Resolution);
    }

    public void ApplySetup(double start, double end, double cellResolution, int cellQuantityResolution, bool oneLineScan, bool isIndexStartReferencedToZero)
    {
      var range = end - start;
      // The step is set first so the count computed next uses the new step; this call's own
      // recount still uses the previous range and cell resolution.
      SetCellQuantityResolution(cellQuantityResolution);

      // For a one-line axis the step value is the count itself, since Patch.ApplySetup passes the
      // number of laws here.
      var cellQuantity = cellQuantityResolution;
      if (!oneLineScan)
      {
        // Rounded, not ceiled: 0 to 100 at 0.5 gives 200 + 1 = 201 cells.
        cellQuantity = GetCellQuantity(range, cellResolution, false);
      }

      _start = start;
      _cellResolution = cellResolution;
      _isIndexStartReferencedToZero = isIndexStartReferencedToZero;
      // Start and cell resolution are stored directly, skipping the notifications of SetStart and
      // InternalSetResolution; only the count change notifies.
      SetCellQuantity(cellQuantity);
    }

    public void SetAxisChangeListener(AxisChangeListener axisChangeListener)
    {
      _changeListener = axisChangeListener;
    }

    public void SetLinearAtZero(bool linearAtZero)
    {
      _linearAtZero = linearAtZero;
    }

    public void SetIsIndexStartReferencedToZero(bool isIndexStartReferencedToZero)
    {
      if (isIndexStartReferencedToZero != _isIndexStartReferencedToZero)
      {
        _isIndexStartReferencedToZero = isIndexStartReferencedToZero;
        _setupChangedEventRaiser?.RaiseSetupChangedEvent();
      }
    }

    public void SetAdjustCellQuantity(bool adjustCellQuantity)
    {
      _adjustCellQuantity = adjustCellQuantity;
      // Turning adjusting on snaps the current count to step and bounds straight away.
      UpdateCellQuantity();
    }

    public IReadOnlyAxis CloneAxis()
    {
      throw new NotSupportedException();
    }

    public bool IsValueMatchResolution(double value)
    {
      throw new NotSupportedException();
    }

    public IReadOnlyDiscreteAxis CloneDiscreteAxis()
    {
      throw new NotSupportedException();
    }

    public int ToInt(double value)
    {
      // Measures the offset from Start in cell-resolution units, rounds it with
      // Rounding.RoundToResolutionLikeMXU42 at resolution 1, and casts the result to int.
      return (int)Rounding.RoundToResolutionLikeMXU42((value - _start) / _cellResolution, 1);
    }

    public double ToDouble(int value)
    {
      // The inverse mapping: index 3 with start 10 and resolution 0.5 gives 11.5.
      return value * _cellResolution + _start;
    }

    internal void SetPipelineController(IPipelineController pipelineController)
    {
      _pipelineController = pipelineController;
    }

    private void InternalSetResolution(double resolution)
    {
      if (resolution <= 0)
      {
        return;
      }

      // In the Analysis state a resolution change is dropped entirely, not just left unadjusted.
      if (!_adjustCellQuantity)
      {
        return;
      }

      resolution = Math.Min(Math.Max(resolution, _minimumResolution), _maximumResolution);

      var cellResolution = resolution / _cellQuantityResolution;

      // The count is recomputed to keep the current Range: a range of 400 at a new cell resolution
      // of 2 gives 200 + 1 = 201 cells.
      var cellQuantity = GetCellQuantity(Range, cellResolution, ceil: false);

      // End is captured before the count and cell resolution change, so the later comparison can
      // tell whether it moved.
      var end = End;

      var setCellQuantityResult = InternalSetCellQuantity(cellQuantity);
      if (setCellQuantityResult.CellQuantityCanBeApplied)
      {
        // Cell resolution is assigned after the count, so the notifications below see both new
        // values.
        _cellResolution = cellResolution;
        if (setCellQuantityResult.CellQuantityChanged)
        {
          RaiseCellQuantityChanged();
        }

        _setupChangedEventRaiser?.RaiseSetupChangedEvent();
        _changeListener?.InvokeResolutionChanged();
        if (!Comparison.AreApproximatelyEqual(End, end))
        {
          _changeListener?.InvokeEndChanged();
        }
        CellResolutionChanged?.Invoke();
      }
    }

    private void UpdateCellQuantity()
    {
      var cellQuantity = GetCellQuantity(Range, _cellResolution, false);
      if (InternalSetCellQuantity(cellQuantity).CellQuantityChanged)
      {
        RaiseCellQuantityChanged();
      }
    }

    private SetCellQuantityResult InternalSetCellQuantity(int cellQuantity)
    {
      // An equal count skips the stop/start scope and reports no change.
      if (_cellQuantity == cellQuantity)
      {
        return new SetCellQuantityResult { CellQuantityCanBeApplied = true, CellQuantityChanged = false };
      }

      // The new count is stored inside the scope, and the scope ends on return, before the caller
      // raises any events.
      using (_pipelineController?.StopStartScopeFactory.GetScopeFromAccessor())
      {
        _cellQuantity = cellQuantity;
        return new SetCellQuantityResult { CellQuantityCanBeApplied = true, CellQuantityChanged = true };
      }
    }

    private struct SetCellQuantityResult
    {
      public bool CellQuantityChanged;
      public bool CellQuantityCanBeApplied;
    }

    private void RaiseCellQuantityChanged()
    {
      RaiseChanged();
      _changeListener?.InvokeCountChanged();
    }

    private void RaiseChanged()
    {
      // The delegate is read once into a local, so the null check and the invoke see the same
      // subscriber list.
      var changed = Changed;
      changed?.Invoke(this);
    }

    private int GetCellQuantity(double range, double cellResolution, bool ceil)
    {
      int cellQuantity;
      if (ceil)
      {
        // Ceiling and rounding differ on fractional ranges: range 10.2 at resolution 1 gives 12
        // cells when ceiled and 11 when rounded.
        cellQuantity = (int)Math.Ceiling(range / cellResolution) + 1;
      }
      else
      {
        cellQuantity = (int)Math.Round(range / cellResolution) + 1;
      }

      return AdjustCellQuantity(cellQuantity);
    }

    private int AdjustCellQuantity(int cellQuantity)
    {
      // With adjusting off, no step or bound is applied and the raw count passes through.
      if (!_adjustCellQuantity)
      {
        return cellQuantity;
      }

      // Bounds are snapped inward: with step 3 and maximum 16384 the upper bound becomes 16383,
      // and a count of 401 rounds up to 402.
      var minimumCellQuantity = CeilToResolution(_minimumCellQuantity, _cellQuantityResolution);
      var maximumCellQuantity = FloorToResolution(_maximumCellQuantity, _cellQuantityResolution);

      cellQuantity = CeilToResolution(cellQuantity, _cellQuantityResolution);
      cellQuantity = Clipping.Clip(cellQuantity, minimumCellQuantity, maximumCellQuantity);

      return cellQuantity;
    }

    private static int CeilToResolution(int value, int resolution)
    {
      if (resolution <= 0)
      {
        return value;
      }

      // C# integer division truncates toward zero, so negative values round toward zero: -5 with
      // step 4 gives 0.
      var remainder = value % resolution;
      var quotient = value / resolution;

      if (remainder != 0)
      {
        quotient++;
      }

      return quotient * resolution;
    }

    private static int FloorToResolution(int value, int resolution)
    {
      if (resolution <= 0)
      {
        return value;
      }

      return (value / resolution) * resolution;
    }

    private static double GetRange(int cellQuantity, double resolution)
    {
      // The count includes both ends, so a single cell gives a range of 0.
      return (cellQuantity - 1) * resolution;
    }
  }
}
