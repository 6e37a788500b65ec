/*
 * Models time-corrected gain curves on top of business sizing curves. TcgPoint and ReadOnlyTcg
 * give a read-only view whose point positions are converted from business units on every read, and
 * whose list is rebuilt whenever the business curve changes. TcgEditor keeps point editors aligned
 * by index with a business curve editor's points: adding, removing and selecting go through that
 * editor, and the selected index is forwarded to its SelectPoint. Until InitializeContextSource
 * binds it, a TcgEditor holds unbound placeholder editors and ignores Add. TimeCorrectedGainHelper
 * tells whether a curve is still the single zero point default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.BusinessCore.Calibration;
using Comparison = BaseUtil.Net.Math.Comparison;

namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    /// <summary>
    /// Reads straight through to the business point, so it reflects later edits; only the position
    /// passes through the converter, and the value is reported in decibels as is.
    /// </summary>
    internal class TcgPoint : IReadonlyTcgPoint
    {
        private readonly IUnitConverter<double> _positionConverter;
        private readonly IReadOnlySizingPoint _businessPoint;

        public double Value
        {
            get
            {
                return _businessPoint.Value;
            }
        }

        public double Position
        {
            get
            {
                return _positionConverter.Convert(_businessPoint.Position);
            }
        }

        public UnitType PositionUnit
        {
            get { return _positionConverter.TargetUnit; }
        }

        public UnitType ValueUnit { get { return UnitType.Decibel; } }

        public TcgPoint(IReadOnlySizingPoint businessPoint, IUnitConverter<double> positionModelToBusinessConverter)
        {
            this._businessPoint = businessPoint;
            this._positionConverter = positionModelToBusinessConverter;
        }
    }

    internal static class TimeCorrectedGainHelper
    {
        /// <summary>
        /// A curve is default only when it has exactly one point at position 0 with value 0,
        /// compared approximately; two zero points, or one point at 0 with 3 dB, are not default.
        /// </summary>
        public static bool IsDefaultCurve(ITcgEditor curve)
        {
            return curve.Points.Count == 1 && 
                   Comparison.AreApproximatelyEqual(curve.Points[0].Position.Value, 0d) &&
                   Comparison.AreApproximatelyEqual(curve.Points[0].Value.Value, 0d);
        }

        public static bool IsDefaultCurve(ISignalCorrectionByPositionCurve curve)
        {
            return curve.Count == 1 &&
                   Comparison.AreApproximatelyEqual(curve[0].Position.Value, 0d) &&
                   Comparison.AreApproximatelyEqual(curve[0].Value.Value, 0d);
        }

        public static bool IsDefaultCurve(IReadonlyTcg curve)
        {
            return curve.Points.Count == 1 &&
                   Comparison.AreApproximatelyEqual(curve.Points[0].Position, 0d) &&
                   Comparison.AreApproximatelyEqual(curve.Points[0].Value, 0d);
        }
    }

    /// <summary>
    /// Mirrors the business curve as read-only points, replacing the whole list and reselecting the
    /// first point each time the curve changes.
    /// </summary>
    internal sealed class ReadOnlyTcg : IReadonlyTcg, IDisposable
    {
        private readonly LocalObservableList<IReadonlyTcgPoint> _points;
        private IReadonlyTcgPoint _currentSelection;
        private readonly IObservableValue<IReadOnlySizingCurve> _businessTimeCorrectedGainCurve;

        private readonly Model.UltrasoundTechnology.ModelUltrasoundUnitConverter _tcgUnitConverter;
        private readonly IObservableValue<UltrasoundCorrectionType> _ultrasoundCorrectionTypeValue;
        private readonly IObservableValue<double> _velocity;
        private readonly double _angle;

        public event Action CurrentSelectionChanged;

        public IObservableReadOnlyList<IReadonlyTcgPoint> Points
        {
            get
            {
                return _points;
            }
        }

        public IReadonlyTcgPoint CurrentSelection
        {
            get
            {
                return _currentSelection;
            }
            set
            {
                if (_currentSelection == value)
                    return;

                _currentSelection = value;
                CurrentSelectionChanged?.Invoke();
            }
        }

        public bool IsDefault
        {
            get { return TimeCorrectedGainHelper.IsDefaultCurve(this); }
        }

        public ReadOnlyTcg(
            IObservableValue<IReadOnlySizingCurve> businessTimeCorrectedGainCurve, 
            IObservableValue<UltrasoundCorrectionType> ultrasoundCorrectionTypeValue,
            IObservableValue<double> velocity,
            double angle)
        {
            businessTimeCorrectedGainCurve.ThrowIfNull("businessTimeCorrectedGainCurve");
            ultrasoundCorrectionTypeValue.ThrowIfNull("ultrasoundCorrectionTypeValue");
            velocity.ThrowIfNull("velocity");

            _points = new LocalObservableList<IReadonlyTcgPoint>();
            _businessTimeCorrectedGainCurve = businessTimeCorrectedGainCurve;
            _ultrasoundCorrectionTypeValue = ultrasoundCorrectionTypeValue;
            _velocity = velocity;
            _angle = angle;

            _businessTimeCorrectedGainCurve.ValueChanged += OnBusinessTimeCorrectedGainCurvePropertyChanged;
            // The converter must exist before UpdateModelPoints, because each TcgPoint captures
            // it.
            _tcgUnitConverter = CreateUnitConverter();

            UpdateModelPoints();
            _currentSelection = _points.Count > 0 ? _points[0] : null;
        }

        private Minoza.Model.UltrasoundTechnology.ModelUltrasoundUnitConverter CreateUnitConverter()
        {
            // Converts business positions to seconds with full path correction and no angle
            // correction, using the observed correction type and velocity.
            return new Minoza.Model.UltrasoundTechnology.ModelUltrasoundUnitConverter(
                _ultrasoundCorrectionTypeValue,
                _velocity,
                UnitType.Second,
                UltrasoundFoundation.PathCorrectionType.Full,
                UltrasoundFoundation.AngleCorrectionType.None,
                _angle);
        }

        private void OnBusinessTimeCorrectedGainCurvePropertyChanged(object sender, EventArgs eventArgs)
        {
            UpdateModelPoints();
        }

        private void UpdateModelPoints()
        {
            var points = _businessTimeCorrectedGainCurve.Value?.Points;

            // A null curve or point list keeps the previous points and selection.
            if (points == null)
                return;
            // GetModelPoints is lazy; Swap enumerates it here, creating one TcgPoint per business
            // point.
            _points.Swap(GetModelPoints());

            // Setting through the property raises CurrentSelectionChanged when the first point
            // differs from the old selection.
            CurrentSelection = _points.FirstOrDefault();
        }

        private IEnumerable<TcgPoint> GetModelPoints()
        {
            foreach (IReadOnlySizingPoint businessPoint in _businessTimeCorrectedGainCurve.Value.Points)
            {
                var tcgPoint = new TcgPoint(
                    businessPoint,
                    _tcgUnitConverter.UltrasoundUnitConverter);
                yield return tcgPoint;
            }
        }

        public void Dispose()
        {
            _businessTimeCorrectedGainCurve.ValueChanged -= OnBusinessTimeCorrectedGainCurvePropertyChanged;
            _tcgUnitConverter?.Dispose();
            _points?.Dispose();
        }
    }

    /// <summary>
    /// Editable curve whose i-th point editor stands for the business editor's i-th point; every
    /// index-based call below depends on that alignment.
    /// </summary>
    public sealed class TcgEditor : ITcgEditor, IDisposable
    {
        private ISizingPointEditor _currentSelection;
        private readonly ObservableList<TcgPointEditor> _pointsList;
        private ITimeCorrectedGainCurveEditor _businessCurveEditor;
        private IUnitConverter<double> _positionModelToBusinessConverter;

        public event Action CurrentSelectionChanged;

        public IObservableReadOnlyList<ISizingPointEditor> Points
        {
            get
            {
                return _pointsList;
            }
        }

        public ISizingPointEditor CurrentSelection
        {
            get
            {
                return _currentSelection;
            }
            set
            {
                if (_currentSelection == value)
                    return;

                _currentSelection = value;
                // The business selection is updated before listeners hear of the change.
                OnCurrentSelectionPropertyChanged();
                CurrentSelectionChanged?.Invoke();
            }
        }

        public bool IsDefault
        {
            get { return TimeCorrectedGainHelper.IsDefaultCurve(this); }
        }

        internal ObservableList<TcgPointEditor> InternalPointsList
        {
            get
            {
                return _pointsList;
            }
        }

        /// <summary>
        /// Creates unbound placeholder editors; pointQuantity must later equal the business curve's
        /// point count or InitializeContextSource throws, and zero gives an empty list with a null
        /// selection.
        /// </summary>
        public TcgEditor(int pointQuantity = 1)
        {
            _pointsList = new LocalObservableList<TcgPointEditor>();
            for (int i = 0; i < pointQuantity; i++)
            {
                _pointsList.Add(new TcgPointEditor());
            }

            _currentSelection = _pointsList.FirstOrDefault();

        }

        public void Dispose()
        {
            if (_pointsList != null)
            {
                foreach (TcgPointEditor curveEditor in _pointsList)
                {
                    curveEditor?.Dispose();
                }
                _pointsList.Dispose();
            }
        }

        private void OnCurrentSelectionPropertyChanged()
        {
            UpdateBusinessConnection();
        }

        internal void InitializeContextSource(ITimeCorrectedGainCurveEditor curveEditor, IUnitConverter<double> positionModelToBusinessConverter)
        {
            if (curveEditor == null)
                throw new ArgumentNullException("curveEditor");

            if (positionModelToBusinessConverter == null)
                throw new ArgumentNullException("positionModelToBusinessConverter");

            _businessCurveEditor = curveEditor;
            _positionModelToBusinessConverter = positionModelToBusinessConverter;

            // Fresh editors are built for every point instead of rebinding the existing ones.
            List<TcgPointEditor> newList = new List<TcgPointEditor>();

            if (curveEditor.Curve.Points.Count == _pointsList.Count)
            {
                for (int i = 0; i < _pointsList.Count; i++)
                {
                    TcgPointEditor point = new TcgPointEditor();
                    point.InitializeContextSource(curveEditor.Curve.Points.ElementAt(i), curveEditor, _positionModelToBusinessConverter);
                    newList.Add(point);
                }

                _pointsList.Swap(newList);
                // Set through the field, so CurrentSelectionChanged is not raised; the business
                // selection is synced explicitly on the next line.
                _currentSelection = _pointsList.LastOrDefault();

                UpdateBusinessConnection();
            }
            else
                throw new ArgumentException(" CurveEditor argument has bad sequence of points!");

        }

        /// <summary>
        /// The new editor is tied to the business point just inserted and appended to the list.
        /// </summary>
        public void Add(double position, double gain)
        {
            // Does nothing until InitializeContextSource has supplied the business editor.
            if (_businessCurveEditor == null)
                return;

            // The position is converted back to business units before insertion; the gain is
            // passed unchanged.
            var businessPoint = _businessCurveEditor.AddPoint(_positionModelToBusinessConverter.ConvertBack(position), gain);

            TcgPointEditor tcgEditor = new TcgPointEditor();
            // Tied to the point the business editor inserted, wherever its time put it; UpdateOrder
            // realigns the list when it comes out of order.
            tcgEditor.InitializeContextSource(businessPoint, _businessCurveEditor, _positionModelToBusinessConverter);
            _pointsList.Add(tcgEditor);

            // The setter forwards the new editor's list index to the business selection.
            CurrentSelection = _pointsList.LastOrDefault();
        }

        public void RemovePoint(List<int> selectedIndexes)
        {
            // Indexes are resolved to editor objects first, so removing one does not shift the
            // targets of the others; indexes at or beyond the count are ignored.
            selectedIndexes.Where(selectedIndex => selectedIndex < _pointsList.Count)
                .Select(selectedIndex => _pointsList[selectedIndex])
                .ToList()
                .ForEach(p =>
                    {
                        // The index is read from the current list at removal time and names the
                        // business point at the same position.
                        int index = _pointsList.IndexOf(p);
                        _pointsList.Remove(p);
                        p.Dispose();
                        _businessCurveEditor?.RemovePoint(_businessCurveEditor.Curve.Points.ElementAt(index));
                    });

            // An empty list is refilled with one editor, bound to the business curve's first point
            // when a business editor exists, so that point must still be present.
            if (_pointsList.Count == 0)
            {
                TcgPointEditor defaultEditor = new TcgPointEditor();
                if (_businessCurveEditor != null)
                    defaultEditor.InitializeContextSource(_businessCurveEditor.Curve.Points.ElementAt(0), _businessCurveEditor, _positionModelToBusinessConverter);
                _pointsList.Add(defaultEditor);
            }

            CurrentSelection = _pointsList.FirstOrDefault();
        }

        private void UpdateBusinessConnection()
        {
            if (_businessCurveEditor == null)
                return;

            // A null or foreign selection gives index -1 and leaves the business selection alone.
            int index = _pointsList.IndexOf(CurrentSelection as TcgPointEditor);
            if (index < 0)
                return;

            _businessCurveEditor.SelectPoint(_businessCurveEditor.Curve.Points.ElementAt(index));
        }

        /// <summary>
        /// Compares the list with a copy sorted by position; positions 1, 5, 3 differ from 1, 3, 5
        /// and trigger a rebuild in the business curve's own point order, which needs
        /// InitializeContextSource to have run.
        /// </summary>
        internal void UpdateOrder()
        {
            List<TcgPointEditor> ordered = _pointsList.OrderBy(p => p.Position.Value).ToList();

            if (_pointsList.SequenceEqual(ordered))
            {
                return;
            }
            
            InitializeContextSource(_businessCurveEditor, _positionModelToBusinessConverter);
        }
    }
}
