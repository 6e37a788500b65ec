/*
 * Holds the amplitude-compliance settings used for sizing: a curve family, a curve type, a number
 * of curves (1 to 8) and one dB offset per curve, each exposed as an observable property. Changes
 * travel through property callbacks. Picking a family, a quantity or a current curve rewrites the
 * other properties, and AdjustOffsetListSize keeps the offset list and the list of selectable
 * curve indexes in step. Curve index 0 is a reference entry with no stored offset, and curve n
 * maps to _offsets[n - 1]. OnSizingTypeChanged and OnStateChange are called from outside to reset
 * values and to lock or unlock fields, while ApplySetup and ExtractSetup convert to and from
 * ComplianceSetup.
 */
namespace Minoza.BusinessCore
{
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Value.Presentation;
    using BaseUtil.Net.Utilities;
    using Minoza.BusinessCore.Diagnostic;
    using Minoza.BusinessCore.Setup;
    using Minoza.Model;
    using Minoza.Model.UltrasoundTechnology.Sizing;
    using System;
    using System.Linq;

    /// <inheritdoc />
    internal sealed class Compliance : ICompliance, IDisposable
    {
        /// <summary>
        /// One offset per curve, in dB. Its Count follows CurveQuantity, and the offset of curve n
        /// sits at index n - 1.
        /// </summary>
        private readonly ObservableList<double> _offsets;

        private readonly NumericProperty<int> _curveQuantity;
        private readonly ChoiceProperty<CurveFamilyType> _curveFamily;
        private readonly ChoiceProperty<CurveType> _curveType;

        private readonly ChoiceProperty<int> _currentCurve;
        /// <summary>
        /// Selectable values for CurrentCurve: 0, then 1 through CurveQuantity.
        /// AdjustOffsetListSize keeps this list one entry longer than _offsets.
        /// </summary>
        private readonly ObservableList<int> _currentCurveAvailableValues;
        /// <summary>
        /// Edit field for the selected curve's offset, bounded to -24..24 dB. Its callback writes
        /// the value back into _offsets.
        /// </summary>
        private readonly NumericProperty<double> _currentCurveOffset;
        private readonly ValueProperty<bool> _isEditing;

        /// <inheritdoc />
        public IChoiceProperty<CurveFamilyType> CurveFamily => _curveFamily;

        /// <inheritdoc />
        public IChoiceProperty<CurveType> CurveType => _curveType;

        /// <inheritdoc />
        public INumericProperty<int> CurveQuantity => _curveQuantity;

        /// <inheritdoc />
        public IChoiceProperty<int> CurrentCurve => _currentCurve;

        /// <inheritdoc />
        public INumericProperty<double> CurrentCurveOffSet => _currentCurveOffset;

        /// <inheritdoc />
        public IObservableList<double> Offsets => _offsets;

        /// <inheritdoc />
        public SizingType SizingType { get; private set; }

        /// <inheritdoc />
        public IValueProperty<bool> IsEditing => _isEditing;


        public Compliance(SizingType sizingType, bool useDefaultCompliance)
        {
            // Set before anything else because UpdateCurveTypeReadonly, reached from
            // InitializeCurveType, reads SizingType.
            SizingType = sizingType;

            InitializeShowEditionCurve(out _isEditing);
            // The family must exist before InitializeCurveType, because that method's call to
            // UpdateCurveTypeReadonly reads _curveFamily.Value.
            InitializeCurveFamily(CurveFamilyType.None, out _curveFamily);
            InitializeCurveType(Minoza.Model.UltrasoundTechnology.Sizing.CurveType.Straight, out _curveType);
            InitializeCurveQuantity(out _curveQuantity);
            // Starts with curves {0, 1} and a single offset of 0, which matches the initial
            // quantity of 1.
            InitializeCurrentCurve(out _currentCurve, out _currentCurveAvailableValues);
            InitializeCurrentOffset(0, out _currentCurveOffset, out _offsets);

            if (useDefaultCompliance)
            {
                // SizingType already equals sizingType here, so OnSizingTypeChanged sees the same
                // previous type. TimeCorrectedGain gives Custom, DistanceAttenuationCorrection
                // gives ASME with a polynomial curve, and DistanceGainSizing gives its three-curve
                // preset.
                OnSizingTypeChanged(sizingType);
            }
            else
            {
                // Without defaults the family stays None, so this leaves the curve type read-only.
                UpdateCurveTypeReadonly();
            }
        }

        private static void InitializeShowEditionCurve(out ValueProperty<bool> showEditionCurve)
        {
            showEditionCurve = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<bool>()
                .SetValue(false)
                .BuildResult();
        }

        private void InitializeCurveType(CurveType defaultValue, out ChoiceProperty<CurveType> curveType)
        {
            curveType = PropertyBuilderPool.Instance.GetLocalChoicePropertyBuilderInstance<CurveType>()
                .SetAvailableItems(Enum.GetValues(typeof(CurveType)).OfType<CurveType>())
                .SetValue(defaultValue)
                .BuildResult();

            // The curve type is editable only for a Custom family outside TimeCorrectedGain.
            UpdateCurveTypeReadonly();
        }

        private void InitializeCurveFamily(CurveFamilyType defaultValue, out ChoiceProperty<CurveFamilyType> curveFamily)
        {
            curveFamily = PropertyBuilderPool.Instance.GetLocalChoicePropertyBuilderInstance<CurveFamilyType>()
               .SetAvailableItems(Enum.GetValues(typeof(CurveFamilyType)).OfType<CurveFamilyType>())
               .SetValue(defaultValue)
               .SetCallback(SetCurveFamilyCallback)
               .BuildResult();
        }

        private void InitializeCurveQuantity(out NumericProperty<int> curveQuantity)
        {
            curveQuantity = PropertyBuilderPool.Instance.GetLocalNumericPropertyBuilderInstance<int>(DiagnosticSingleton.HandlePropertyLogging)
                .SetBoundary(1, 8)
                .SetReadOnly(false)
                .SetValue(1)
                .SetCallback(this.SetCurveQuantityCallback)
                .AddUnitParameters<int>(UnitType.None, new[] { 1 }, 1, 0)
                .SetUnit(UnitType.None)
                .BuildResult("CurveQuantity_Property");
        }

        /// <summary>
        /// Creates the offset list with a single entry and an edit field showing that same value.
        /// </summary>
        private void InitializeCurrentOffset(double offset, out NumericProperty<double> currentCurveOffset, out ObservableList<double> offsets)
        {
            offsets = new LocalObservableList<double>(null) { offset };

            currentCurveOffset = PropertyBuilderPool.Instance.GetLocalNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
                .SetBoundary(-24.0d, 24.0)
                .SetReadOnly(false)
                .SetValue(offset)
                .SetCallback(this.SetCurrentCurveOffsetCallback)
                .AddUnitParameters<double>(UnitType.Decibel, new[] { 1d }, 1d, 1)
                .SetUnit(UnitType.Decibel)
                .BuildResult("CurrentCurveOffSet_Property");
        }

        private void InitializeCurrentCurve(out ChoiceProperty<int> currentCurve, out ObservableList<int> currentCurveAvailableValues)
        {
            currentCurveAvailableValues = new LocalObservableList<int>(null)
            {
                0,
                1
            };

            // Offers the list built just above as the choices, with curve 0 selected first.
            currentCurve = PropertyBuilderPool.Instance.GetLocalChoicePropertyBuilderInstance<int>()
                .SetAvailableItems(_currentCurveAvailableValues)
                .SetValue(0)
                .SetCallback(this.SetCurrentCurveCallback)
                .BuildResult();
        }

        /// <inheritdoc />
        public void ApplySetup(ComplianceSetup setup)
        {
            // Setting the family fires SetCurveFamilyCallback, so ASME and JIS already receive
            // their fixed quantity and offsets here. Only Custom and None take the curve type and
            // offsets from the setup.
            _curveFamily.ChoiceValue.Value = SetupEnumsConverter.Convert(setup.CurveFamily);
            if (setup.CurveFamily == Setup.Enums.CurveFamilyType.Custom || setup.CurveFamily == Setup.Enums.CurveFamilyType.None)
            {
                _curveType.ChoiceValue.Value = SetupEnumsConverter.Convert(setup.CurveType);
                // The quantity callback resizes _offsets to this count before the copy below, so
                // every index written by the loop exists.
                _curveQuantity.BoundedValue.Value = setup.Offsets.Count;
                for (int i = 0; i < _curveQuantity.Value; i++)
                {
                    Offsets[i] = setup.Offsets[i];
                }
            }

            // Refreshes the edit field from the stored offsets. With curve 0 selected it shows the
            // first curve's offset; otherwise it shows the selected curve's value.
            _currentCurveOffset.BoundedValue.Value = _currentCurve.Value == 0 ? Offsets[0] : GetCurrentCurveAmplitudeOffset();

            // Ends with the reference curve selected, whose callback shows NaN and locks the
            // offset field.
            _currentCurve.Value = 0;

            UpdateCurveTypeReadonly();
        }

        /// <inheritdoc />
        public ComplianceSetup ExtractSetup()
        {
            // ToList copies the offsets, so the returned setup does not follow later edits.
            // Applying it back sets CurveQuantity to the copied count.
            return new ComplianceSetup
            {
                CurveFamily = SetupEnumsConverter.Convert(this.CurveFamily.Value),
                CurveType = SetupEnumsConverter.Convert(this.CurveType.Value),
                Offsets = Offsets.ToList()
            };
        }

        internal void OnSizingTypeChanged(SizingType sizingType)
        {
            // Kept to detect a switch between TimeCorrectedGain and DistanceAttenuationCorrection,
            // which preserves the chosen family.
            SizingType oldSizingType = SizingType;
            SizingType = sizingType;

            switch (sizingType)
            {
                case SizingType.TimeCorrectedGain:
                    // Coming from DistanceAttenuationCorrection the family is kept; coming from
                    // any other type it becomes Custom. The curve type is always reset to
                    // Straight.
                    if (oldSizingType != SizingType.DistanceAttenuationCorrection)
                    {
                        _curveFamily.ChoiceValue.Value = CurveFamilyType.Custom;
                    }

                    _curveType.ChoiceValue.Value = Minoza.Model.UltrasoundTechnology.Sizing.CurveType.Straight;
                    break;
                case SizingType.DistanceAttenuationCorrection:
                    // The family is kept only when coming from TimeCorrectedGain with a family
                    // already chosen. For example, JIS stays JIS, while None or any other previous
                    // type becomes ASME.
                    if (oldSizingType != SizingType.TimeCorrectedGain || _curveFamily.ChoiceValue.Value == CurveFamilyType.None)
                    {
                        _curveFamily.ChoiceValue.Value = CurveFamilyType.ASME;
                    }

                    if (_curveFamily.ChoiceValue.Value == CurveFamilyType.ASME)
                    {
                        _curveType.ChoiceValue.Value = Minoza.Model.UltrasoundTechnology.Sizing.CurveType.Polynomial;
                    }

                    break;
                // Fixed preset of three curves. The quantity callback selects curve 1 and grows
                // the offsets to [x, -1, -2]. With curve 1 selected, the offset callback writes -6
                // to index 0, and the last two lines give [-6, 0, 0].
                case SizingType.DistanceGainSizing:
                    _curveFamily.ChoiceValue.Value = CurveFamilyType.Custom;
                    _curveType.ChoiceValue.Value = Minoza.Model.UltrasoundTechnology.Sizing.CurveType.Straight;
                    _curveQuantity.BoundedValue.Value = 3;
                    _currentCurve.ChoiceValue.Value = 1;
                    _currentCurveOffset.BoundedValue.Value = -6;
                    _offsets[1] = 0;
                    _offsets[2] = 0;
                    break;
            }

            UpdateCurveTypeReadonly();
        }

        /// <summary>
        /// In Calibration, a Custom family unlocks the quantity and offset, and any other family
        /// locks them together with the curve type. The family stays editable in every state.
        /// </summary>
        internal void OnStateChange(State newState)
        {
            if (newState == State.Calibration)
            {
                if (_curveFamily.Value == CurveFamilyType.Custom)
                {
                    _curveQuantity.IsReadOnly = false;
                    _currentCurveOffset.IsReadOnly = false;

                    UpdateCurveTypeReadonly();
                }
                else
                {
                    _curveQuantity.IsReadOnly = true;
                    _currentCurveOffset.IsReadOnly = true;
                    _curveType.IsReadOnly = true;
                }

                _curveFamily.IsReadOnly = false;
                return;
            }

            // Outside Calibration, ASME and JIS lock quantity, offset and curve type, and Custom
            // unlocks them. None leaves every flag as it was.
            _curveFamily.IsReadOnly = false;
            switch (_curveFamily.Value)
            {
                case CurveFamilyType.ASME:
                case CurveFamilyType.JIS:
                    _curveQuantity.IsReadOnly = true;
                    _currentCurveOffset.IsReadOnly = true;
                    _curveType.IsReadOnly = true;
                    break;
                case CurveFamilyType.Custom:
                    _curveQuantity.IsReadOnly = false;
                    _currentCurveOffset.IsReadOnly = false;
                    UpdateCurveTypeReadonly();
                    break;
            }

        }

        /// <inheritdoc />
        private void SetCurrentCurveOffsetCallback(double value, double previousValue)
        {
            SetCurrentCurveAmplitudeOffset(value);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Disposes every property and list created by the Initialize methods.
            _curveQuantity?.Dispose();
            _currentCurveOffset?.Dispose();
            _currentCurve?.Dispose();
            _curveFamily?.Dispose();
            _curveType?.Dispose();

            _currentCurveAvailableValues?.Dispose();
            _offsets?.Dispose();
            _isEditing?.Dispose();
        }

        /// <summary>
        /// Selecting curve n loads _offsets[n - 1] into the edit field, which is editable only for
        /// a Custom family. Curve 0 has no offset, so the field shows NaN and is locked.
        /// </summary>
        private void SetCurrentCurveCallback(int currentCurve, int previousValue)
        {
            if (currentCurve != 0)
            {
                _currentCurveOffset.BoundedValue.Value = GetCurrentCurveAmplitudeOffset();
                _currentCurveOffset.IsReadOnly = _curveFamily.Value != CurveFamilyType.Custom;
            }
            else
            {
                _currentCurveOffset.BoundedValue.Value = double.NaN;
                _currentCurveOffset.IsReadOnly = true;
            }
        }

        private void SetCurveQuantityCallback(int quantity, int previousQuantity)
        {
            // Curve 1 exists for every quantity from 1 to 8, so selecting it before resizing keeps
            // the choice valid when curves are removed.
            _currentCurve.ChoiceValue.Value = 1;
            AdjustOffsetListSize();
        }

        /// <summary>
        /// Brings _currentCurveAvailableValues and _offsets to CurveQuantity curves. It takes the
        /// old choice count minus one as the previous quantity.
        /// </summary>
        private void AdjustOffsetListSize()
        {
            int previousValue = _currentCurveAvailableValues.Count - 1;

            if (CurveQuantity.Value < previousValue)
            {
                // Removes from the end. For example, going from 3 to 1 removes choices 3 and 2 and
                // the offsets at indexes 2 and 1, leaving {0, 1} and one offset.
                for (int i = previousValue - 1; i >= CurveQuantity.Value; i--)
                {
                    _currentCurveAvailableValues.RemoveAt(i + 1);
                    _offsets.RemoveAt(i);
                }
            }
            else if (CurveQuantity.Value > previousValue)
            {
                // New curve i gets an offset of -(i - 1) dB. Growing from 1 to 3 appends choices 2
                // and 3 with offsets -1 and -2.
                for (int i = previousValue + 1; i <= CurveQuantity.Value; i++)
                {
                    _currentCurveAvailableValues.Add(i);
                    _offsets.Add(-1 * (i - 1));
                }
            }
        }

        private void SetCurrentCurveAmplitudeOffset(double offset)
        {
            // Curve 0 has no slot, so the NaN shown for it never reaches _offsets.
            if (_currentCurve.Value == 0)
            {
                return;
            }

            _offsets[_currentCurve.Value - 1] = offset;
        }

        /// <summary>
        /// Requires a current curve of 1 or more. ApplySetup checks for 0 before calling it.
        /// </summary>
        private double GetCurrentCurveAmplitudeOffset()
        {
            return _offsets[_currentCurve.Value - 1];
        }

        private void UpdateCurveTypeReadonly()
        {
            _curveType.IsReadOnly = (_curveFamily.Value != CurveFamilyType.Custom) || (SizingType == SizingType.TimeCorrectedGain);
        }


        /// <inheritdoc />
        private void SetCurveFamilyCallback(CurveFamilyType curveFamily, CurveFamilyType previousValue)
        {
            // ASME and JIS fix the quantity and lock both it and the offset. Custom only unlocks
            // them and keeps the existing curves.
            switch (curveFamily)
            {
                case CurveFamilyType.ASME:
                    {
                        _curveQuantity.BoundedValue.Value = 1;
                        _curveQuantity.IsReadOnly = true;
                        _currentCurve.ChoiceValue.Value = 1;
                        _curveFamily.IsReadOnly = false;

                        _currentCurveOffset.BoundedValue.Value = 0;
                        _currentCurveOffset.IsReadOnly = true;

                        // ASME uses a straight curve under TimeCorrectedGain and a polynomial
                        // curve otherwise. The curve type then stays locked.
                        _curveType.ChoiceValue.Value = SizingType == SizingType.TimeCorrectedGain ? Minoza.Model.UltrasoundTechnology.Sizing.CurveType.Straight : Minoza.Model.UltrasoundTechnology.Sizing.CurveType.Polynomial;

                        UpdateCurveTypeReadonly();
                        break;
                    }
                case CurveFamilyType.JIS:
                    {
                        // The quantity is set first so the list holds seven offsets before indexes
                        // 1 to 6 are written. With offset 0 written to curve 1, the result is [0,
                        // 24, 18, 12, 6, -6, -12].
                        _curveQuantity.BoundedValue.Value = 7;
                        _curveQuantity.IsReadOnly = true;
                        _currentCurve.ChoiceValue.Value = 1;
                        _curveFamily.IsReadOnly = false;

                        _currentCurveOffset.BoundedValue.Value = 0;
                        _currentCurveOffset.IsReadOnly = true;

                        _offsets[1] = 24;
                        _offsets[2] = 18;
                        _offsets[3] = 12;
                        _offsets[4] = 6;
                        _offsets[5] = -6;
                        _offsets[6] = -12;

                        _curveType.ChoiceValue.Value = Minoza.Model.UltrasoundTechnology.Sizing.CurveType.Straight;
                        UpdateCurveTypeReadonly();
                    }
                    break;
                case CurveFamilyType.Custom:
                    {
                        _curveQuantity.IsReadOnly = false;
                        _curveFamily.IsReadOnly = false;
                        _currentCurveOffset.IsReadOnly = false;

                        // Custom resets the curve type to Straight. UpdateCurveTypeReadonly then
                        // leaves it editable unless the sizing type is TimeCorrectedGain.
                        _curveType.ChoiceValue.Value = Minoza.Model.UltrasoundTechnology.Sizing.CurveType.Straight;
                        UpdateCurveTypeReadonly();
                        break;
                    }
            }
        }
    }
}
