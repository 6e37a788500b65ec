using System;

namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
  /// <summary>
  /// Zone of influence interface, defines a 2D order table containing positions and corresponding amplitudes values.
  /// </summary>
  public interface IZoneOfInfluence
  {
    /// <summary>
    /// Event triggered when zone of influence changed.
    /// </summary>
    event EventHandler Changed;

    /// <summary>
    /// Gets amplitude range minimum value.
    /// </summary>
    float MinAmplitude { get; }

    /// <summary>
    /// Gets the difference between maximum and minimum amplitude values.
    /// </summary>
    float AmplitudeRange { get; }

    /// <summary>
    /// Gets number of rows used in zone of influence.
    /// </summary>
    int RowCount { get; }

    /// <summary>
    /// Gets number of columns used in zone of influence.
    /// </summary>
    int ColumnCount { get; }

    /// <summary>
    /// Gets global sensitivity index of the zone of data.
    /// </summary>
    double SensitivityIndex { get; }

    /// <summary>
    /// Gets/sets need to refresh.
    /// </summary>
    bool NeedToRefresh { get; set; }

    /// <summary>
    /// Gets validity of the zone of influence.
    /// </summary>
    bool IsValid { get; }

    /// <summary>
    /// Gets position X at a given indices.
    /// </summary>
    /// <param name="rowIndex">Index of the row.</param>
    /// <param name="columnIndex">Index of the column.</param>
    /// <returns>The position in millimeters.</returns>
    float GetPositionX(int rowIndex, int columnIndex);

    /// <summary>
    /// Gets position Y at a given indices.
    /// </summary>
    /// <param name="rowIndex">Index of the row.</param>
    /// <param name="columnIndex">Index of the column.</param>
    /// <returns>The position in millimeters.</returns>
    float GetPositionY(int rowIndex, int columnIndex);

    /// <summary>
    /// Gets position Z at a given indices.
    /// </summary>
    /// <param name="rowIndex">Index of the row.</param>
    /// <param name="columnIndex">Index of the column.</param>
    /// <returns>The position in millimeters.</returns>
    float GetPositionZ(int rowIndex, int columnIndex);

    /// <summary>
    /// Gets amplitude value at a given indices.
    /// </summary>
    /// <param name="rowIndex">Index of the row.</param>
    /// <param name="columnIndex">Index of the column.</param>
    /// <returns>The amplitude value.</returns>
    double GetAmplitude(int rowIndex, int columnIndex);
  }
}
