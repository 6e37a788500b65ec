using System;

namespace BaseUtil.Net.Unit {
  /// <summary>
  /// Implements converter of unit measurement.
  /// </summary>
  public class UnitConverter<T> : IUnitConverter<T> {
    private UnitType _targetUnit;
    private UnitType _sourceUnit;
    
    /// <summary>
    /// Occurs when conversion parameters change.
    /// </summary>
    public event EventHandler Changed;

    /// <summary>
    /// Gets or sets targeting unit.
    /// </summary>
    public UnitType TargetUnit {
      get { return _targetUnit; }
      set {
        // Setting the same value raises no Changed event.
        if (_targetUnit == value) return;
        // Validated against the current source before assignment, so a rejected unit leaves the
        // old value in place.
        ValidateUnitConversion(_sourceUnit, value);
        _targetUnit = value;
        RaiseChanged();
      }
    }

    /// <summary>
    /// Gets or sets source unit of conversion.
    /// </summary>
    public UnitType SourceUnit {
      get { return _sourceUnit; }
      set {
        if (_sourceUnit == value) return;
        ValidateUnitConversion(value, _targetUnit);
        _sourceUnit = value;
        RaiseChanged();
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnitConverter{T}"/> class.
    /// </summary>
    /// <param name="targetUnit">Target unit.</param>
    /// <param name="sourceUnit">Source unit.</param>
    /// <exception cref="NotSupportedException">Conversion from one unit to another is not supported or possible.</exception>
    public UnitConverter(UnitType targetUnit, UnitType sourceUnit) {
      // Arguments are passed as (target, source), which IsConvertible checks in both directions,
      // so the order does not matter.
      ValidateUnitConversion(targetUnit, sourceUnit);
      _targetUnit = targetUnit;
      _sourceUnit = sourceUnit;
    }

    /// <summary>
    /// Performs conversion of sample to the target unit.
    /// </summary>
    /// <param name="value">Sample to perform conversion.</param>
    /// <returns>Converted sample.</returns>
    public virtual T Convert(T value) {
      return UnitUtils.Convert(value, _sourceUnit, _targetUnit);
    }

    /// <summary>
    /// Performs conversion of sample to the source unit.
    /// </summary>
    /// <param name="value">Sample to perform conversion.</param>
    /// <returns>Converted sample.</returns>
    public virtual T ConvertBack(T value) {
      return UnitUtils.Convert(value, _targetUnit, _sourceUnit);
    }

    /// <summary>
    /// Check if conversion between two unit is possible.
    /// </summary>
    /// <param name="unit1">Input unit.</param>
    /// <param name="unit2">Output unit.</param>
    /// <returns>True if conversion between two units is possible and false otherwise.</returns>
    public bool IsConvertible(UnitType unit1, UnitType unit2) {
      // Requires conversion in both directions, so ConvertBack is always possible whenever Convert
      // is.
      return UnitUtils.IsConversionPossible(unit1, unit2) && UnitUtils.IsConversionPossible(unit2, unit1);
    }

	public virtual IUnitConverter<T> Clone() { 
		// Builds a new validated converter; event subscribers are not copied.
		return new UnitConverter<T>(TargetUnit, SourceUnit);
	}

    private void ValidateUnitConversion(UnitType unit1, UnitType unit2) {
      if (!IsConvertible(unit1, unit2))
        throw new NotSupportedException(string.Format(@"Cannot converter from/to {0} to/from {1}.", unit1, unit2));
    }
    
    protected void RaiseChanged() {
      // Sends null as the event arguments, not EventArgs.Empty.
      if (Changed != null)
        Changed(this, null);
    }
  }
}
