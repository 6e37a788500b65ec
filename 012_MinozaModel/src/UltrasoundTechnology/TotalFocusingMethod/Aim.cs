/*
 * Wraps a total focusing method aim grid and gives read access to its amplitude axis, its grid
 * size and each cell's amplitude and position converted to the current distance unit. The aim's
 * AimChanged event is forwarded as Changed from construction until Dispose. A null aim is allowed:
 * IsValid turns false and the summary getters return 0, but the per-cell getters and the
 * NeedToRefresh getter read the aim without a null check.
 */
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Tool;
using System;

namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
  internal sealed class Aim : IAim,IDisposable
  {
    #region Members

    private readonly ITotalFocusingMethodAim _businessAim;
    #endregion

    #region Public Events
    public event EventHandler Changed;
    #endregion
    #region Public Properties

    public float MinAmplitude
    {
      get
      {
        // With no aim this returns 0. Together with AmplitudeRange it gives the span from Start to
        // Start + Range.
        return (float)(_businessAim?.AmplitudeAxis.Start ?? 0);
      }
    }
    public float AmplitudeRange
    {
      get
      {
        return (float)(_businessAim?.AmplitudeAxis.Range ?? 0);
      }
    }
    public int RowCount
    {
      get
      {
        // Dimension 0 of Positions is the row count and dimension 1 the column count, matching the
        // [row, column] order of the per-cell getters.
        return _businessAim?.Positions.GetLength(0) ?? 0;
      }
    }

    public int ColumnCount
    {
      get
      {
        return _businessAim?.Positions.GetLength(1) ?? 0;
      }
    }

    public double SensitivityIndex
    {
      get
      {
        return _businessAim?.SensitivityIndex ?? 0;
      }
    }
    public bool NeedToRefresh
    {
      get
      {
        // Unlike the setter, this reads the aim directly, so it needs IsValid to be true.
        return _businessAim.NeedToRefresh;
      }   
      set
      {
        if (_businessAim != null)
        {
          _businessAim.NeedToRefresh = value;
        }
      }
    }

    public bool IsValid
    {
      get
      {
        return _businessAim != null;
      }
    }

    #endregion

    public Aim(ITotalFocusingMethodAim businessAim)
    {
      _businessAim = businessAim;
      if (_businessAim != null)
      {
        // The subscription is removed in Dispose; until then the aim holds a reference to this
        // wrapper.
        _businessAim.AimChanged += OnBusinessAimChanged;
      }
    }

    public void Dispose()
    {
      if (_businessAim != null)
      {
        _businessAim.AimChanged -= OnBusinessAimChanged;
      }
    }

    public float GetPositionX(int rowIndex, int columnIndex)
    {    
        // Positions are stored in meters and converted to the unit chosen in Units at each call,
        // so a change of unit shows on the next read.
        return (float)_businessAim.Positions[rowIndex, columnIndex].Index.Convert(UnitType.Meter, Minoza.Model.Tool.Units.Instance.DistanceUnitType.Value);
    }

    public float GetPositionY(int rowIndex, int columnIndex)
    {
        // Depth is negated, so with the unit set to millimeters a cell 12 mm deep returns Y = -12
        // and deeper cells get lower Y values.
        return (float)_businessAim.Positions[rowIndex, columnIndex].Depth.Convert(UnitType.Meter, Minoza.Model.Tool.Units.Instance.DistanceUnitType.Value) * -1.0f;
    }

    public float GetPositionZ(int rowIndex, int columnIndex)
    {
        return (float)_businessAim.Positions[rowIndex, columnIndex].Scan.Convert(UnitType.Meter, Minoza.Model.Tool.Units.Instance.DistanceUnitType.Value);
    }

    public double GetAmplitude(int rowIndex, int columnIndex)
    {
      // Unlike the positions, amplitudes are returned without any unit conversion.
      return _businessAim.Amplitudes[rowIndex, columnIndex];
    }

    public void OnBusinessAimChanged()
    {
      Changed?.Invoke(this, EventArgs.Empty);
    }

  }
}
