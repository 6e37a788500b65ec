using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.BusinessCore.Calibration;

namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    /// <summary>
    /// Represents a signal correction by position curve.
    /// </summary>
    /// <remarks>
    /// Provides converted access to TimeCorrectedGainCurveEditor.Curve's points.
    /// </remarks>
    public class TimeCorrectedGainCurve : ISignalCorrectionByPositionCurve
    {
        #region Fields
        private readonly ChoiceValue<ISizingPointEditor> _pointEditorValue;
        private readonly ChoiceProperty<ISizingPointEditor> _pointEditorProperty;
        private readonly ObservableList<TimeCorrectedGainPoint> _pointsList;
        private ITimeCorrectedGainCurveEditor _businessCurveEditor;
        private IUnitConverter<double> _positionModelToBusinessConverter;
        #endregion

        #region Properties

        internal ObservableList<TimeCorrectedGainPoint> InternalPointsList
        {
            get { return _pointsList; }
        }

        /// <summary>
        /// Observe and control the selected point.
        /// </summary>
        public IChoiceProperty<ISizingPointEditor> CurrentSelection
        {
            get { return _pointEditorProperty; }
        }

        /// <summary>
        /// Gets the indexer
        /// </summary>
        public ISizingPointEditor this[int index]
        {
            get { return _pointsList[index]; }
        }

        /// <summary>
        /// Gets the number of points
        /// </summary>
        public int Count
        {
            get { return _pointsList.Count; }
        }

        /// <summary>
        /// Gets whether the curve is the default curve.
        /// </summary>
        public bool IsDefault
        {
            get { return TimeCorrectedGainHelper.IsDefaultCurve(this); }
        }
        #endregion

        /// <summary>
        /// Raised when the points list changes.
        /// </summary>
        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged
        {
            add { _pointsList.CollectionChanged += value; }
            remove { _pointsList.CollectionChanged -= value; }
        }

        #region TimeCorrectedGainCurve
        /// <summary>
        /// TimeCorrectedGainCurve constructor
        /// </summary>
        /// <param name="pointQuantity">Amount of pair points (horizontal and vertical) created by default.</param>
        public TimeCorrectedGainCurve(int pointQuantity = 1)
        {
            _pointsList = new LocalObservableList<TimeCorrectedGainPoint>();

            for (var i = 0; i < pointQuantity; i++)
            {
                _pointsList.Add(new TimeCorrectedGainPoint());
            }

            // The selection starts on the first point, or on nothing when pointQuantity is zero or
            // negative, since no point is added then.
            _pointEditorValue = new ChoiceValueBuilder<ISizingPointEditor>()
                                        .Reset()
                                        .SetAvailableItemsExternalReadOnly(_pointsList)
                                        .SetValue(_pointsList.FirstOrDefault())
                                        .BuildResult();

            _pointEditorProperty = new ChoicePropertyBuilder<ISizingPointEditor>()
                                                      .Reset()
                                                      .SetSourceValue(_pointEditorValue)
                                                      .BuildResult();

            // Each change of the selected point is pushed to the business editor, so both layers
            // point at the same index.
            _pointEditorProperty.PropertyChanged += OnCurrentSelectionPropertyChanged;
        }
        #endregion

        /// <summary>
        /// Disposes the curve.
        /// </summary>
        public void Dispose()
        {
            // The choice objects are disposed before the points they list.
            _pointEditorValue.Dispose();
            _pointEditorProperty.Dispose();

            if (_pointsList == null)
            {
                return;
            }

            foreach (TimeCorrectedGainPoint point in _pointsList)
            {
                point?.Dispose();
            }

            _pointsList.Dispose();
        }

        private void OnCurrentSelectionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(CurrentSelection.Value))
            {
                return;
            }
            UpdateBusinessConnection();
        }
        /// <summary>
        /// Connect this model to the business.
        /// </summary>
        /// <param name="curveEditor">The curve editor to connect the model to.</param>
        /// <param name="positionModelToBusinessConverter">The converter to use for position unit.</param>
        internal void InitializeContextSource(ITimeCorrectedGainCurveEditor curveEditor, IUnitConverter<double> positionModelToBusinessConverter)
        {
            if (curveEditor == null)
            {
                throw new ArgumentNullException(nameof(curveEditor));
            }

            if (positionModelToBusinessConverter == null)
            {
                throw new ArgumentNullException(nameof(positionModelToBusinessConverter));
            }

            _businessCurveEditor = curveEditor;
            _positionModelToBusinessConverter = positionModelToBusinessConverter;

            var newPoints = new List<TimeCorrectedGainPoint>();

            // The model list and the business curve must have the same length, because points are
            // paired by index; a count mismatch throws instead of rebinding part of the list.
            if (curveEditor.Curve.Points.Count() == Count)
            {
                for (var i = 0; i < Count; i++)
                {
                    var point = new TimeCorrectedGainPoint();
                    point.InitializeContextSource(curveEditor.Curve.Points.ElementAt(i), curveEditor, _positionModelToBusinessConverter);
                    newPoints.Add(point);
                }

                // Swap replaces the whole list in one step, so observers see one update, not a
                // remove and an add for each point.
                _pointsList.Swap(newPoints);

                // After rebinding, the last point is selected and the business editor is told
                // explicitly, since the selection may keep its index and then raise no change.
                CurrentSelection.SelectLast();
                UpdateBusinessConnection();
            }
            else
            {
                throw new System.ArgumentException(" CurveEditor argument has bad sequence of points!");
            }
        }

        /// <summary>
        /// Gets an enumerator for the points.
        /// </summary>
        public IEnumerator<ISizingPointEditor> GetEnumerator()
        {
            return _pointsList.GetEnumerator();
        }

        /// <summary>
        /// Gets an enumerator for the points.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Add the point to the curve.
        /// </summary>
        /// <param name="position">Horizontal position of the point</param>
        /// <param name="gain">Vertical gain of the point</param>
        public void Add(double position, double gain)
        {
            // Before InitializeContextSource has run there is no business curve, so the call does
            // nothing and no point is added.
            if (_businessCurveEditor == null)
            {
                return;
            }
            var businessPoint = _businessCurveEditor.AddPoint(time: _positionModelToBusinessConverter.ConvertBack(position), gain: gain);
            var point = new TimeCorrectedGainPoint();
            // Tied to the point the business editor inserted, wherever its time put it; UpdateOrder
            // realigns the list when positions come out of order.
            point.InitializeContextSource(businessPoint, _businessCurveEditor, _positionModelToBusinessConverter);
            _pointsList.Add(point);
            CurrentSelection.SelectLast();
        }

        /// <summary>
        /// Removes the specified point from this curve.
        /// </summary>
        /// <param name="selectedIndexes">Indexes of the points to remove.</param>
        public void RemovePoint(List<int> selectedIndexes)
        {
            // Indexes past the end are dropped, and the points are captured before any removal, so
            // later indexes still name the intended points while the list shrinks.
            selectedIndexes.Where(selectedIndex => selectedIndex < _pointsList.Count)
                .Select(selectedIndex => _pointsList[selectedIndex]).ToList()
                .ForEach(p =>
                         {
                             // The index is looked up again at removal time, because earlier
                             // removals shift the remaining points; the business point at that
                             // same index is removed to keep both lists paired.
                             int index = _pointsList.IndexOf(p);
                             _pointsList.Remove(p);
                             p.Dispose();
                             _businessCurveEditor?.RemovePoint(_businessCurveEditor.Curve.Points.ElementAt(index));
                         });

            // The curve never stays empty: a fresh point is added, bound to the first business
            // point when an editor exists, or left unbound otherwise.
            if (_pointsList.Count == 0)
            {
                var point = new TimeCorrectedGainPoint();

                if (_businessCurveEditor != null)
                {
                    point.InitializeContextSource(_businessCurveEditor.Curve.Points.ElementAt(0), _businessCurveEditor, _positionModelToBusinessConverter);
                }
                _pointsList.Add(point);
                CurrentSelection.SelectLast();
            }
        }

        /// <summary>
        /// Selects in the business curve editor the point matching CurrentSelection.
        /// </summary>
        private void UpdateBusinessConnection()
        {
            if (_businessCurveEditor == null)
            {
                return;
            }

            // The position of the selected value among the available values gives the business
            // point index; with nothing selected it is -1 and the business selection is left as it
            // was.
            int selection = CurrentSelection.AvailableValues.ToList().IndexOf(CurrentSelection.Value);

            if (selection < 0)
            {
                return;
            }

            _businessCurveEditor.SelectPoint(_businessCurveEditor.Curve.Points.ElementAt(selection));
        }

        /// <summary>
        /// When an edit leaves the points out of position order, the whole list is rebuilt from the
        /// business curve so that index pairing holds again. For positions 1, 5, 3 the list is
        /// rebuilt; for 1, 3, 5 nothing changes.
        /// </summary>
        internal void UpdateOrder()
        {
            var ordered = _pointsList.OrderBy(p => p.Position.Value).ToList();
            if (_pointsList.SequenceEqual(ordered))
            {
                return;
            }
            // This throws if the curve was never connected, because both arguments are null then.
            InitializeContextSource(_businessCurveEditor, _positionModelToBusinessConverter);
        }
    }
}
