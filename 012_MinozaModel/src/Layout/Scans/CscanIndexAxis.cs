/*
 * Keeps the C-Scan index axis's start, range and unit in step with a group's phased-array
 * configuration. BindToConfiguration captures the group, its data area, probe index offset and
 * skew, the unit system and the encoding, then subscribes to their change events and computes the
 * axis once. Every handler funnels into UpdateAxis, which lays the axis out in distance, sequence
 * number or angle. UnbindFromConfiguration and Dispose detach the handlers; rebinding first
 * detaches from whatever sources are still held, so handlers are not attached twice.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;

using BaseUtil.Net.Data;

using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

using Minoza.BusinessCore;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Display;
using Minoza.Model.Extensions;
using Minoza.Model.Inspection;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Layout.Scans
{
    internal sealed class CscanIndexAxis : IDisposable
    {
        public INumericProperty<double> Start
        {
            get
            {
                return _indexAxis.Start;
            }
        }

        public INumericProperty<double> Range
        {
            get
            {
                return _indexAxis.Range;
            }
        }

        public void Dispose()
        {
            UnbindFromConfiguration();
        }

        /// <summary>
        /// The group is dereferenced right away to reach its data area and probe positioning, so it
        /// must not be null. Unsubscribing runs before the fields are overwritten because it finds
        /// the old sources through those fields.
        /// </summary>
        public void BindToConfiguration(IInternalGroup group, IEncoding encoding, IStateMachine? stateMachine, IReadOnlyValueProperty<UnitSystem>? unitSystem)
        {
            UnsubscribeFromEvents();

            _group = group;
            _stateMachine = stateMachine;
            _dataArea = group.BusinessPhasedArrayConventionalGroup.DataArea;
            IProbePositioning probePositioning = _group.InternalProbeAssembly.InternalMechanicalSettings.ProbePositioning;
            _probeIndexOffset = probePositioning.IndexOffset;
            _probeSkew = probePositioning.Skew;
            _unitSystem = unitSystem;
            _encoding = encoding;
            SubscribeToEvents();
            UpdateAxis();
        }

        public void UnbindFromConfiguration()
        {
            // Handlers are removed before the references are cleared; once a field is null, its
            // source can no longer be reached to detach from it. The state machine reference is
            // left as it is.
            UnsubscribeFromEvents();

            _group = null;
            _dataArea = null;
            _probeIndexOffset = null;
            _probeSkew = null;
            _unitSystem = null;
            _encoding = null;
        }

        private void UnsubscribeFromEvents()
        {
            if (_dataArea != null)
            {
                _dataArea.IndexAxis.Changed -= OnIndexAxisChanged;
            }

            if (_probeIndexOffset != null)
            {
                _probeIndexOffset.PropertyChanged -= OnIndexOffsetPropertyChanged;
            }

            if (_probeSkew != null)
            {
                _probeSkew.PropertyChanged -= OnProbeSkewPropertyChanged;
            }

            if (_group != null)
            {
                _group.BusinessPhasedArrayConventionalGroup.ContextCollection.CollectionChanged -= OnContextsChanged;
            }

            if (_unitSystem != null)
            {
                _unitSystem.PropertyChanged -= OnUnitSystemPropertyChanged;
            }
        }

        /// <summary>
        /// The data area, probe offset, probe skew and group are dereferenced without checks, so
        /// this must only run after BindToConfiguration has filled them.
        /// </summary>
        private void SubscribeToEvents()
        {
            // All bound values except the optional unit system must be non-null here.
            _dataArea.IndexAxis.Changed += OnIndexAxisChanged;
            _probeIndexOffset.PropertyChanged += OnIndexOffsetPropertyChanged;
            _probeSkew.PropertyChanged += OnProbeSkewPropertyChanged;
            _group.BusinessPhasedArrayConventionalGroup.ContextCollection.CollectionChanged += OnContextsChanged;
            if (_unitSystem != null)
            {
                _unitSystem.PropertyChanged += OnUnitSystemPropertyChanged;
            }
        }

        private void OnUnitSystemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the Value property trigger a recompute; other property notifications
            // are ignored.
            if (e.PropertyName != nameof(_unitSystem.Value))
                return;
            UpdateAxis();
        }

        private void OnContextsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateAxis();
        }

        private void OnIndexOffsetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(_probeIndexOffset.Value))
                return;
            UpdateAxis();
        }

        /// <summary>
        /// Ignores any property other than Value, as the offset handler does.
        /// </summary>
        private void OnProbeSkewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(_probeSkew.Value))
                return;

            // Skew modification only apply to Zeta projection
            if (_group?.FormationSettings.Type.Value != FormationType.Linear)
                return;

            //only perpendicular mode activate K to Index offset
            if (_encoding?.InspectionType.Value != InspectionType.Raster)
                return;

            // Each guard uses a null-conditional comparison, so a missing group, encoding or state
            // machine yields a non-equal result and the handler returns without updating.
            if (_stateMachine?.CurrentState != Model.State.Setup)
                return;

            //Skew changes requires index offset update
            UpdateAxis();
        }

        private void OnIndexAxisChanged(object? obj)
        {
            //Axis change depending on encoding configuration
            UpdateAxis();
        }

        /// <summary>
        /// The axis keeps its previous values when unbound, when there is no business group, or
        /// when the group uses conventional ultrasound.
        /// </summary>
        private void UpdateAxis()
        {
            if (_group == null)
            {
                return;
            }

            var busPhasedArray = _group.BusinessPhasedArrayConventionalGroup;
            if (busPhasedArray == null)
            {
                return;
            }

            if (busPhasedArray.GroupTechnology == Technology.ConventionalUltrasound)
            {
                return;
            }

            //Expressed in distance
            if (busPhasedArray.FormationType == FormationType.Linear || _encoding.InspectionType.Value == InspectionType.Raster)
            {
                UpdateDistanceAxis();
                return;
            }

            //Expressed as a sequence number
            if (busPhasedArray.FormationType == FormationType.LinearAtZero)
            {
                UpdateVpaAxis();
                return;
            }

            //Expressed in angle
            UpdateAngleAxis();
        }

        private void UpdateDistanceAxis()
        {
            //The unit related to position or distance can change
            UnitType displayUnit = GetDisplayUnit();

            // The data area's start, end and resolution are read in millimeters and converted to
            // the display unit afterwards.
            double cellResolutionInMillimeter = _dataArea.IndexCellResolution.Value;
            // This value is the millimeter-to-display-unit factor, and it is applied to both the
            // offset and the range below.
            double cellResolutionInDisplayUnit = BaseUtil.Net.Unit.UnitUtils.GetConversionFactor(UnitType.Millimeter, displayUnit);

            //The offset start and end from the origin of the Index axis
            double indexOffsetInMillimeter = _dataArea.IndexStart.Value - cellResolutionInMillimeter / 2.0;
            // The axis starts half a cell before IndexStart. For example, with IndexStart 0,
            // IndexEnd 10 and a 1 mm cell, the start is -0.5 mm.
            double indexOffsetInDisplayUnit = indexOffsetInMillimeter * cellResolutionInDisplayUnit;

            // Adding one full cell covers half a cell on each side of the end cells. With the same
            // example numbers, the range is 10 - 0 + 1 = 11 mm, so the axis runs from -0.5 to 10.5
            // mm.
            double indexRangeInMillimeter = _dataArea.IndexEnd.Value - _dataArea.IndexStart.Value + cellResolutionInMillimeter;
            double indexRangeInDisplayUnit = indexRangeInMillimeter * cellResolutionInDisplayUnit;

            _indexAxis.UpdateUnit(displayUnit, indexOffsetInDisplayUnit, indexRangeInDisplayUnit);
        }

        private UnitType GetDisplayUnit()
        {
            // With no unit system bound, millimeters are used.
            if (_unitSystem == null)
            {
                return UnitType.Millimeter;
            }

            return _unitSystem.Value == UnitSystem.Metric ? UnitType.Millimeter : UnitType.Inch;
        }

        private void UpdateVpaAxis()
        {
            // Sequence numbers start at 1 and the range equals the context count. For example, 16
            // contexts give start 1 and range 16.
            int numberOfContext = _group.BusinessPhasedArrayConventionalGroup.Contexts.Count;
            const double valueOffset = 1d;

            _indexAxis.UpdateUnit(UnitType.None, valueOffset, numberOfContext);
        }

        private void UpdateAngleAxis()
        {
            SequenceInformations<double> refractedAngleRelativeToProbeInformations = _group.InternalContexts.ExtractRefractedAngleRelativeToProbeInformations();
            // Angles are padded by half a degree on each side. For example, with a minimum of 40
            // and a maximum of 70, the start is 39.5 and the range is 31.
            double startValue = refractedAngleRelativeToProbeInformations.Minimum - 0.5;
            double rangeValue = refractedAngleRelativeToProbeInformations.Maximum - refractedAngleRelativeToProbeInformations.Minimum + 1;

            _indexAxis.UpdateUnit(UnitType.Degree, startValue, rangeValue);
        }

        // Contains the C-Scan index axis.
        private readonly SimpleAxis _indexAxis = new SimpleAxis(UnitType.None);

        // Represent the group concerned by the C-Scan axis, the group is communicating to the BS.
        private IInternalGroup? _group = null;

        /// <summary>
        /// Only the skew handler reads this, to restrict skew-driven updates to the Setup state.
        /// </summary>
        private IStateMachine? _stateMachine = null;

        // Represents a BS DataArea, it's used when binding an index axis with its current position.
        private IDataArea? _dataArea = null;

        private IBoundedValue<double>? _probeIndexOffset;

        private IBoundedValue<double>? _probeSkew;

        private IReadOnlyValueProperty<UnitSystem>? _unitSystem;

        private IEncoding? _encoding;
    }
}
