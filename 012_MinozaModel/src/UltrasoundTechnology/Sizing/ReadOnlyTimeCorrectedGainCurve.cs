/*
 * Presents a business time-corrected gain curve as an observable list of read-only point editors,
 * rebuilt whenever the business curve value changes. Each point is a TimeCorrectedGainPoint
 * initialized read-only with a converter that works in seconds, uses full-path correction and no
 * angle correction, and follows the given correction type, velocity and angle. A choice property
 * over the list itself tracks the selected point. It starts at the first point, or at null when
 * the list is empty. Dispose releases the points, the event subscription, the selection and the
 * converter before the base list.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using BaseUtil.Net.Extensions;
using UltrasoundFoundation;

namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    internal class ReadOnlyTimeCorrectedGainCurve : LocalObservableList<ISizingPointEditor>, ISignalCorrectionByPositionCurve
    {
        private readonly ChoiceProperty<ISizingPointEditor> _currentSelection;
        private readonly IObservableValue<IReadOnlySizingCurve> _businessTimeCorrectedGainCurve;
        private readonly ModelUltrasoundUnitConverter _tcgUnitConverter;
        private readonly IObservableValue<UltrasoundCorrectionType> _ultrasoundCorrectionTypeValue;
        private readonly IObservableValue<double> _velocity;
        private readonly IObservableValue<double> _angle;

        public IChoiceProperty<ISizingPointEditor> CurrentSelection => _currentSelection;

        /// <summary>
        /// Delegates to the helper using the current contents of this list.
        /// </summary>
        public bool IsDefault => TimeCorrectedGainHelper.IsDefaultCurve(this);

        public ReadOnlyTimeCorrectedGainCurve(IObservableValue<IReadOnlySizingCurve> businessTimeCorrectedGainCurve,
                                              IObservableValue<UltrasoundCorrectionType> ultrasoundCorrectionTypeValue,
                                              IObservableValue<double> velocity,
                                              IObservableValue<double> angle)
        {
            // All four inputs are required. These checks throw before any event subscription is
            // made.
            businessTimeCorrectedGainCurve.ThrowIfNull(nameof(businessTimeCorrectedGainCurve));
            ultrasoundCorrectionTypeValue.ThrowIfNull(nameof(ultrasoundCorrectionTypeValue));
            velocity.ThrowIfNull(nameof(velocity));
            angle.ThrowIfNull(nameof(angle));

            _businessTimeCorrectedGainCurve = businessTimeCorrectedGainCurve;
            _ultrasoundCorrectionTypeValue = ultrasoundCorrectionTypeValue;
            _velocity = velocity;
            _angle = angle;

            _businessTimeCorrectedGainCurve.ValueChanged += OnBusinessTimeCorrectedGainCurvePropertyChanged;

            // Created before UpdateModelPoints, because GetModelPoints hands this converter to
            // every new point.
            _tcgUnitConverter = CreateUnitConverter();

            // If the curve value or its points are null, the list stays empty, and the selection
            // below starts at null.
            UpdateModelPoints();

            // The available items are this list itself, so the choices follow each Swap.
            var currentSelection = new ChoiceValueBuilder<ISizingPointEditor>()
                .Reset()
                .SetAvailableItemsExternalReadOnly(this)
                .SetValue(Count > 0 ? this[0] : null)
                .BuildResult();

            _currentSelection = new ChoicePropertyBuilder<ISizingPointEditor>()
                .Reset()
                .SetSourceValue(currentSelection)
                .BuildResult();
        }

        private ModelUltrasoundUnitConverter CreateUnitConverter()
        {
            return new ModelUltrasoundUnitConverter(_ultrasoundCorrectionTypeValue,
                                                    _velocity,
                                                    UnitType.Second,
                                                    UltrasoundFoundation.PathCorrectionType.Full,
                                                    UltrasoundFoundation.AngleCorrectionType.None,
                                                    _angle);
        }

        private void OnBusinessTimeCorrectedGainCurvePropertyChanged(object sender, System.EventArgs eventArgs)
        {
            UpdateModelPoints();
        }

        private void UpdateModelPoints()
        {
            // A null curve or null point list leaves the previous points in place rather than
            // clearing them.
            if (_businessTimeCorrectedGainCurve.Value?.Points == null)
            {
                return;
            }

            // Dispose the old points while we still have the reference
            foreach (var editor in this)
            {
                (editor as TimeCorrectedGainPoint)?.Dispose();
            }

            // GetModelPoints is a lazy iterator, so the new points are created only as Swap
            // enumerates it.
            Swap(GetModelPoints());
        }

        private IEnumerable<TimeCorrectedGainPoint> GetModelPoints()
        {
            foreach (IReadOnlySizingPoint point in _businessTimeCorrectedGainCurve.Value.Points)
            {
                var timeCorrectedGainPoint = new TimeCorrectedGainPoint();
                // Each point is read-only and has no curve editor. All points share the one
                // converter owned by this list.
                timeCorrectedGainPoint.InitializeReadOnlyWithoutCurveEditor(point, _tcgUnitConverter.UltrasoundUnitConverter);
                yield return timeCorrectedGainPoint;
            }
        }

        /// <summary>
        /// The list created its points, so it disposes them here. Only items that are
        /// TimeCorrectedGainPoint are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var editor in this)
                {
                    (editor as TimeCorrectedGainPoint)?.Dispose();
                }

                _businessTimeCorrectedGainCurve.ValueChanged -= OnBusinessTimeCorrectedGainCurvePropertyChanged;

                _currentSelection?.Dispose();
                _tcgUnitConverter?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
