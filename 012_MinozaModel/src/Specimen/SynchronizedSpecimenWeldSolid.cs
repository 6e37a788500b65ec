/*
 * Mirrors the weld of a business specimen as observable geometry: the weld solid, its side contour
 * exposed as End, the left, right and cap side segments, the heat-affected-zone segments and their
 * width. Plate and pipe specimens feed their weld through UpdateWeld. A bar, or a specimen whose
 * HasWeld is false, clears everything through SetNullWeld. Two listening paths coexist. Part
 * observers on the weld's shape, side contour and HasWeld rebuild all state through Update.
 * Handlers attached in RegisterWeld only copy the current solid or contour value into the exposed
 * properties.
 */
namespace Minoza.Model.Specimen
{
    using System;
    using System.Collections.Generic;
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Builder;
    using BaseUtil.Net.Value.Presentation;
    using BaseUtil.Net.Value.Presentation.Builder;
    using FoundationCLI.Geometry3D;
    using Minoza.BusinessCore.Specimen;
    using Minoza.Model.Tool;

    internal class SynchronizedSpecimenWeldSolid : SynchronizedSpecimenBase, ITransformableWeldSolid
    {
        /// <summary>
        /// Read-only backing values that the Solid and End properties are built on. Only this class
        /// writes them, through SetValue.
        /// </summary>
        private readonly ObservableValue<ISolid> _solidValue;
        private readonly ObservableValue<IContour> _endContourValue;
        private readonly LocalObservableList<ISegment> _leftSideSegments;
        private readonly LocalObservableList<ISegment> _rightSideSegments;
        private readonly LocalObservableList<ISegment> _upperCapSideSegments;
        private readonly LocalObservableList<ISegment> _lowerCapSideSegments;
        private readonly ObservableValue<double> _hazWidth;
        /// <summary>
        /// The business observables that currently carry this object's ValueChanged handlers, kept
        /// so UnregisterWeld can detach exactly those. Both are null when no weld is registered.
        /// </summary>
        private IObservableValue<ISolid> _registeredSolid;
        private IObservableValue<IContour> _registeredContour;
        private readonly LocalObservableList<ISegment> _leftSideHazSegments;
        private readonly LocalObservableList<ISegment> _rightSideHazSegments;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="specimen">The specimen.</param>
        public SynchronizedSpecimenWeldSolid(IObservableValue<BusinessCore.Specimen.ISpecimen> specimen)
            : base(specimen)
        {
            // Each builder is tied to NotificationLock and disposed when its using block ends. The
            // solid starts as null until Update runs.
            using (BuilderUtils.CreateObservableValueBuilder(out ObservableValueBuilder<ISolid> solidValueBuilder, NotificationLock))
            {
                _solidValue = solidValueBuilder
                    .Reset()
                    .SetReadOnly(true)
                    .SetValue((ISolid)null)
                    .BuildResult("Solid_value");
            }

            using (BuilderUtils.CreateValuePropertyBuilder(out ValuePropertyBuilder<ISolid> solidPropertyBuilder, NotificationLock))
            {
                Solid = solidPropertyBuilder
                    .Reset()
                    .SetSourceValue(_solidValue)
                    .BuildResult("Solid_property");
            }

            using (BuilderUtils.CreateObservableValueBuilder(out ObservableValueBuilder<IContour> endContourValueBuilder, NotificationLock))
            {
                _endContourValue = endContourValueBuilder
                    .Reset()
                    .SetReadOnly(true)
                    .SetValue((IContour)null)
                    .BuildResult("End_value");
            }

            using (BuilderUtils.CreateValuePropertyBuilder(out ValuePropertyBuilder<IContour> endContourPropertyBuilder, NotificationLock))
            {
                End = endContourPropertyBuilder
                    .Reset()
                    .SetSourceValue(_endContourValue)
                    .BuildResult("End_property");
            }

            _leftSideSegments = new LocalObservableList<ISegment>();
            _rightSideSegments = new LocalObservableList<ISegment>();
            _leftSideHazSegments = new LocalObservableList<ISegment>();
            _rightSideHazSegments = new LocalObservableList<ISegment>();
            _upperCapSideSegments = new LocalObservableList<ISegment>();
            _lowerCapSideSegments = new LocalObservableList<ISegment>();
            _hazWidth = new ObservableValueBuilder<double>()
                .SetValue(0)
                .BuildResult("_hazWidth");

            // Update and UpdatePartRegistration run only after every field above exists, because
            // the Update overrides below write to the lists, _hazWidth and the backing values.
            Update();
            UpdatePartRegistration();
        }

        /// <inheritdoc />
        public IValueProperty<ISolid> Solid { get; }

        /// <inheritdoc />
        public IValueProperty<IContour> End { get; }

        /// <inheritdoc />
        public IValueProperty<IContour> Side => null;

        /// <inheritdoc />
        public IValueProperty<IContour> Top => null;

        /// <inheritdoc />
        public IObservableReadOnlyList<ISegment> LeftSideSegments => _leftSideSegments;

        /// <inheritdoc />
        public IObservableReadOnlyList<ISegment> RightSideSegments => _rightSideSegments;

        /// <inheritdoc />
        public IReadOnlyList<ISegment> LeftSideHazSegments => _leftSideHazSegments;

        /// <inheritdoc />
        public IReadOnlyList<ISegment> RightSideHazSegments => _rightSideHazSegments;

        /// <inheritdoc />
        public IObservableReadOnlyList<ISegment> UpperCapSideSegments => _upperCapSideSegments;

        /// <inheritdoc />
        public IObservableReadOnlyList<ISegment> LowerCapSideSegments => _lowerCapSideSegments;

        /// <inheritdoc />
        public IObservableValue<double> HazWidth => _hazWidth;

        /// <inheritdoc />
        protected override void Update(BusinessCore.Specimen.IPlate plate)
        {
            UpdateWeld(plate.HasWeld, plate.Weld);
        }

        /// <inheritdoc />
        protected override void Register(BusinessCore.Specimen.IPlate plate)
        {
            // The shape and side contour are observed only when a weld is present at registration
            // time. HasWeld is observed in every case, so switching the weld on or off triggers a
            // full Update.
            if (plate.HasWeld.Value)
            {
                AddPartObserver<ISolid>(plate.Weld.Shape, OnWeldShapeChanged);
                AddPartObserver<IContour>(plate.Weld.SideContour, OnWeldContourChanged);
            }

            AddPartObserver<bool>(plate.HasWeld, OnHasWeldChanged);
        }

        /// <inheritdoc />
        protected override void Update(BusinessCore.Specimen.IPipe pipe)
        {
            UpdateWeld(pipe.HasWeld, pipe.Weld);
        }

        /// <inheritdoc />
        protected override void Register(BusinessCore.Specimen.IPipe pipe)
        {
            if (pipe.HasWeld.Value)
            {
                AddPartObserver<ISolid>(pipe.Weld.Shape, OnWeldShapeChanged);
                AddPartObserver<IContour>(pipe.Weld.SideContour, OnWeldContourChanged);
            }

            AddPartObserver<bool>(pipe.HasWeld, OnHasWeldChanged);
        }

        /// <inheritdoc />
        protected override void Update(BusinessCore.Specimen.IBar bar)
        {
            // A bar is given no weld here, so its update always clears the weld state.
            SetNullWeld();
        }

        /// <inheritdoc />
        protected override void Register(BusinessCore.Specimen.IBar bar)
        {
        }

        internal override void DetachFromBusiness()
        {
            // Handlers are removed from the business solid and contour before the base detaches,
            // so they no longer fire for the old specimen.
            UnregisterWeld();
            base.DetachFromBusiness();
        }

        private void SetNullWeld()
        {
            // Passing two nulls unregisters the old weld observables and registers none. The two
            // copy steps then find no registered source and set both backing values to null. The
            // transformation matrix is reset to a new TransformationMatrix.
            UpdateShapes(null, null);
            UpdateMatrix(new TransformationMatrix());

            // The HAZ lists and HazWidth are cleared here as well, so no values remain when the
            // weld goes away.
            _leftSideHazSegments.Clear();
            _rightSideHazSegments.Clear();
            HazWidth.Value = 0;
            _leftSideSegments.Clear();
            _rightSideSegments.Clear();
            _upperCapSideSegments.Clear();
            _lowerCapSideSegments.Clear();
        }

        private void UpdateWeld(IObservableValue<bool> hasWeld, BusinessCore.Specimen.IWeld weld)
        {
            // A missing weld clears all state and returns before weld is read.
            if (!hasWeld.Value)
            {
                SetNullWeld();
                return;
            }

            UpdateShapes(weld.Shape, weld.SideContour);
            UpdateSegments(weld);
        }

        private void UpdateShapes(IObservableValue<ISolid> solid, IObservableValue<IContour> contour)
        {
            // Registration comes first so the copies made next read the newly registered
            // observables.
            RegisterWeld(solid, contour);
            UpdateRegisteredSolid();
            UpdateRegisteredContour();
        }

        private void UpdateSegments(BusinessCore.Specimen.IWeld weld)
        {
            UpdateHazSegments(weld);
            UpdateWeldAndCapSegments(weld);
        }

        private void UpdateWeldAndCapSegments(BusinessCore.Specimen.IWeld weld)
        {
            // Starts as an empty list, so when GetLeftSideSegments throws, the catch swaps in that
            // empty list and the cap computation below also receives an empty left side.
            IReadOnlyList<ISegment> leftSegments = new List<ISegment>();
            try
            {
                leftSegments = weld.GetLeftSideSegments();
                _leftSideSegments.Swap(leftSegments);
            }
            catch (Exception)
            {
                _leftSideSegments.Swap(leftSegments);
            }

            // Same fallback as the left side: if GetRightSideSegments fails, rightSegments stays
            // empty for both the swap and the cap computation.
            IReadOnlyList<ISegment> rightSegments = new List<ISegment>();
            try
            {
                rightSegments = weld.GetRightSideSegments();

                _rightSideSegments.Swap(rightSegments);
            }
            catch (Exception)
            {
                _rightSideSegments.Swap(rightSegments);
            }

            // Cap segments are derived from the left and right lists just computed, so they must
            // be built after both sides.
            UpdateCapSegments(weld, leftSegments, rightSegments);
        }

        private void UpdateCapSegments(BusinessCore.Specimen.IWeld weld, IReadOnlyList<ISegment> leftSegments, IReadOnlyList<ISegment> rightSegments)
        {
            // Each cap list falls back to an empty list independently. If the upper cap throws,
            // the lower cap is still attempted.
            try
            {
                IReadOnlyList<ISegment> upperCapSideSegments = weld.GetUpperCapSideSegments(leftSegments, rightSegments);
                _upperCapSideSegments.Swap(upperCapSideSegments);
            }
            catch (Exception)
            {
                _upperCapSideSegments.Swap(new List<ISegment>());
            }

            try
            {
                IEnumerable<ISegment> lowerCapSideSegments = weld.GetLowerCapSideSegments(leftSegments, rightSegments);
                _lowerCapSideSegments.Swap(lowerCapSideSegments);
            }
            catch (Exception)
            {
                _lowerCapSideSegments.Swap(new List<ISegment>());
            }
        }

        private void UpdateHazSegments(BusinessCore.Specimen.IWeld weld)
        {
            // If a HAZ getter fails, that side is emptied rather than keeping the previous weld's
            // segments, and the other side is still attempted.
            try
            {
                IReadOnlyList<ISegment> leftSideHazSegments = weld.GetLeftSideHazSegments();
                _leftSideHazSegments.Swap(leftSideHazSegments);
            }
            catch (Exception)
            {
                _leftSideHazSegments.Swap(new List<ISegment>());
            }

            try
            {
                IReadOnlyList<ISegment> rightSideHazSegments = weld.GetRightSideHazSegments();
                _rightSideHazSegments.Swap(rightSideHazSegments);
            }
            catch (Exception)
            {
                _rightSideHazSegments.Swap(new List<ISegment>());
            }

            HazWidth.Value = weld.HazWidth.Value;
        }

        private void UpdateMatrix(TransformationMatrix transformationMatrix)
        {
            SetTransformationMatrix(transformationMatrix);
        }

        private void UpdateRegisteredSolid()
        {
            // With no registered solid, the null-conditional yields null, which clears the exposed
            // solid.
            _solidValue.SetValue(_registeredSolid?.Value);
        }

        private void UpdateRegisteredContour()
        {
            _endContourValue.SetValue(_registeredContour?.Value);
        }

        private void RegisterWeld(IObservableValue<ISolid> solid, IObservableValue<IContour> contour)
        {
            // Old handlers are always removed first, so at most one solid and one contour carry
            // this object's handlers at any time.
            UnregisterWeld();

            if (solid != null)
            {
                solid.ValueChanged += OnSolidValueChanged;
                _registeredSolid = solid;
            }

            if (contour != null)
            {
                contour.ValueChanged += OnContourValueChanged;
                _registeredContour = contour;
            }
        }

        private void UnregisterWeld()
        {
            if (_registeredSolid != null)
            {
                _registeredSolid.ValueChanged -= OnSolidValueChanged;
                _registeredSolid = null;
            }

            if (_registeredContour != null)
            {
                _registeredContour.ValueChanged -= OnContourValueChanged;
                _registeredContour = null;
            }
        }

        /// <summary>
        /// Handlers attached in RegisterWeld only copy the new value into the backing value;
        /// segments and HAZ data are left as they are.
        /// </summary>
        private void OnContourValueChanged(object sender, EventArgs e)
        {
            UpdateRegisteredContour();
        }

        private void OnSolidValueChanged(object sender, EventArgs e)
        {
            UpdateRegisteredSolid();
        }

        /// <summary>
        /// Part observers added in Register rebuild all weld state through Update, segments and HAZ
        /// data included.
        /// </summary>
        private void OnWeldShapeChanged(ISolid solid)
        {
            Update();
        }

        private void OnWeldContourChanged(IContour contour)
        {
            Update();
        }

        private void OnHasWeldChanged(bool hasWeld)
        {
            Update();
        }
    }
}
