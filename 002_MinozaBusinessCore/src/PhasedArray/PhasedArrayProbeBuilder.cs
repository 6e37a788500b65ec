/*
 * Assembles a phased-array probe from separately editable parts: a pulser transducer, a receiver
 * transducer, a single wedge and a dual wedge, plus observable orientation, probe type and wedge
 * flags. The Initialize overloads load an existing probe or its parts into the sub-builders.
 * BuildResult picks one wedge, derives a placement transform from that wedge's offset and angle,
 * builds the transducers with it and merges their solids into one shape. The private flag behind
 * IsDualWedge is the shared switch that decides which wedge builder every build and initialization
 * path uses. The constructor subscribes to the pulser's primary reference point so the wedge's
 * minimum primary offset keeps following the transducer.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Extensions;
using Minoza.Model.Probe;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Minoza.BusinessCore.PhasedArray
{
    /// <summary>
    /// Coordinates the sub-builders; the probe configuration type is fixed at construction and
    /// reused by Reset and default type selection.
    /// </summary>
    internal class PhasedArrayProbeBuilder : IPhasedArrayProbeBuilder
    {
        private readonly ProbeConfigurationType _probeConfigurationType;
        /// <summary>
        /// Backing store for IsDualWedge, reached through GetIsDualWedge and SetIsDualWedge;
        /// BuildResult reads this field directly to choose the wedge.
        /// </summary>
        private bool _isDualWedge;

        #region public properties

        public IChoiceValue<TransducerOrientation> Orientation { get; }
        public IChoiceValue<ProbeType> Type { get; }

        public IObservableValue<bool> IsIntegratedWedge { get; }
        public IObservableValue<bool> IsDualWedge { get; }

        public PhasedArrayTransducerBuilder TransducerBuilder
        {
            get;
        }

        IPhasedArrayTransducerBuilder IPhasedArrayProbeBuilder.
            TransducerBuilder => TransducerBuilder;

        /// <summary>
        /// Only built in BuildResult when Type is Dual; otherwise the probe's receiver is the
        /// pulser object itself.
        /// </summary>
        public PhasedArrayTransducerBuilder ReceiverBuilder { get; }
        IPhasedArrayTransducerBuilder IPhasedArrayProbeBuilder.
            ReceiverBuilder => ReceiverBuilder;

        public PhasedArrayWedgeBuilder WedgeBuilder
        {
            get;
        }

        IPhasedArrayWedgeBuilder IPhasedArrayProbeBuilder.
            WedgeBuilder => WedgeBuilder;

        public PhasedArrayDualWedgeBuilder DualWedgeBuilder
        {
            get;
        }

        IPhasedArrayDualWedgeBuilder IPhasedArrayProbeBuilder.
            DualWedgeBuilder => DualWedgeBuilder;

        #endregion

        /// <summary>
        /// In the shown code this is raised only from OrientationChanged, always with true.
        /// </summary>
        public event ProbeChanged Changed;

        private PhasedArrayProbeBuilder(
            ProbeConfigurationType probeConfigurationType,
            PhasedArrayConnectorCapabilities connectorCapabilities)
        {
            _probeConfigurationType = probeConfigurationType;

            // One builder serves both boolean values; Reset clears it between the two builds.
            var boolValueBuilder = new ObservableValueBuilder<bool>();

            Orientation = new ChoiceValueBuilder<TransducerOrientation>()
                .SetValue(TransducerOrientation.Normal)
                .SetCallback(OrientationChanged)
                .SetAvailableItemsLocal(new List<TransducerOrientation>
                {
                    TransducerOrientation.Normal, TransducerOrientation.Reverse
                })
                .BuildResult($"{nameof(PhasedArrayProbeBuilder)}.{nameof(Orientation)}");

            var defaultProbeType = GetDefaultProbeType();
            Type = new ChoiceValueBuilder<ProbeType>()
                .SetValue(defaultProbeType)
                .SetAvailableItemsLocal(new List<ProbeType>
                {
                    ProbeType.Custom,
                    ProbeType.AngleBeam1,
                    ProbeType.AngleBeam2,
                    ProbeType.Contact,
                    ProbeType.Immersion1,
                    ProbeType.Immersion2,
                    ProbeType.Immersion3,
                    ProbeType.IntegratedWedge,
                    ProbeType.Dual,
                    ProbeType.SpotWeld
                })
                .BuildResult($"{nameof(PhasedArrayProbeBuilder)}.{nameof(Type)}");

            // Created before the pulser builder because the pulser builder takes it as its third
            // argument; the receiver itself gets null there.
            ReceiverBuilder = new PhasedArrayTransducerBuilder(probeConfigurationType, connectorCapabilities, null);
            TransducerBuilder = new PhasedArrayTransducerBuilder(
                probeConfigurationType,
                connectorCapabilities,
                ReceiverBuilder);
            WedgeBuilder = PhasedArrayWedgeBuilder.Create();
            DualWedgeBuilder = PhasedArrayDualWedgeBuilder.Create();

            IsIntegratedWedge = boolValueBuilder
                .Reset()
                .SetValue(false)
                .BuildResult($"{nameof(PhasedArrayProbeBuilder)}.{nameof(IsIntegratedWedge)}");

            // Bound to the private field through a getter and setter pair.
            IsDualWedge = boolValueBuilder
                .Reset()
                .SetValue(GetIsDualWedge, SetIsDualWedge)
                .BuildResult($"{nameof(PhasedArrayProbeBuilder)}.{nameof(IsDualWedge)}");

            // Subscribed before Reset so reference point changes made while resetting also update
            // the wedge offset limit; the explicit call below sets the limit once whether or not
            // Reset raised a change.
            TransducerBuilder.PrimaryAxisBuilder.ReferencePoint.PropertyChanged += OnTransducerReferencePointChanged;

            Reset();
            UpdateWedgeOffsetLimitsFromTransducer();
        }

        /// <summary>
        /// Example: DualMatrixArray gives Dual, SingleLinearArray gives Custom.
        /// </summary>
        private ProbeType GetDefaultProbeType()
        {
            if (_probeConfigurationType == ProbeConfigurationType.DualLinearArray
                || _probeConfigurationType == ProbeConfigurationType.DualLinearCorrosion
                || _probeConfigurationType == ProbeConfigurationType.DualMatrixArray)
            {
                return ProbeType.Dual;
            }

            return ProbeType.Custom;
        }

        public static PhasedArrayProbeBuilder Create(
            ProbeConfigurationType probeConfigurationType,
            PhasedArrayConnectorCapabilities connectorCapabilities)
        {
            return new PhasedArrayProbeBuilder(probeConfigurationType, connectorCapabilities);
        }

        public static PhasedArrayProbeBuilder CreateDefault(
            PhasedArrayConnectorCapabilities connectorCapabilities)
        {
            return new PhasedArrayProbeBuilder(ProbeConfigurationType.SingleLinearArray, connectorCapabilities);
        }

        /// <summary>
        /// Puts every sub-builder back to defaults for the stored configuration and clears both
        /// wedge flags, so the next BuildResult uses the single wedge; Orientation is not touched.
        /// </summary>
        public void Reset()
        {
            TransducerBuilder.Reset(_probeConfigurationType);
            ReceiverBuilder.Reset(_probeConfigurationType);
            WedgeBuilder.Reset();
            DualWedgeBuilder.Reset();
            Type.Value = GetDefaultProbeType();
            IsIntegratedWedge.Value = false;
            IsDualWedge.Value = false;
        }

        /// <summary>
        /// Loads a whole probe; the wedge's concrete interface decides IsDualWedge, and a wedge of
        /// neither kind leaves the flag as it was.
        /// </summary>
        public void Initialize(IPhasedArrayProbe probe, bool isEditable = false)
        {
            if (probe == null)
            {
                throw new ArgumentNullException(nameof(probe));
            }

            // The second argument is false only for Dual probes.
            TransducerBuilder.Initialize(probe.Pulser, probe.ProbeType != ProbeType.Dual, isEditable);

            // A Dual probe without a receiver leaves ReceiverBuilder in its previous state.
            if (probe.ProbeType == ProbeType.Dual && probe.Receiver != null)
            {
                ReceiverBuilder.Initialize(probe.Receiver, probe.ProbeType != ProbeType.Dual, isEditable);
            }

            Type.Value = probe.ProbeType;
            IsIntegratedWedge.Value = probe.IsIntegratedWedge;
            Orientation.Value = probe.Orientation;

            // Minimum dimensions are set from the pulser just loaded before the wedge values are
            // loaded, so they apply to those values.
            if (probe.Wedge is IPhasedArraySingleWedge singleWedge)
            {
                UpdateWedgeDimensionsFromTransducer(singleWedge);
                WedgeBuilder.Initialize(singleWedge);
                IsDualWedge.Value = false;
            }

            // Checked separately, so a wedge implementing both interfaces ends up treated as dual.
            if (probe.Wedge is IPhasedArrayDualWedge dualWedge)
            {
                DualWedgeBuilder.Initialize(dualWedge);
                IsDualWedge.Value = true;
            }
        }

        /// <summary>
        /// Transducer must be loaded first because UpdateWedgeDimensionsFromTransducer builds from
        /// TransducerBuilder.
        /// </summary>
        public void Initialize(IPhasedArrayTransducer transducer, IPhasedArraySingleWedge wedge)
        {
            IsDualWedge.Value = false;
            TransducerBuilder.Initialize(transducer, true);
            UpdateWedgeDimensionsFromTransducer(wedge);
            WedgeBuilder.Initialize(wedge);
        }

        /// <summary>
        /// Sets the dual path but leaves Type unchanged; BuildResult only builds the receiver when
        /// Type is also Dual.
        /// </summary>
        public void Initialize(
            IPhasedArrayTransducer transducer,
            IPhasedArrayTransducer receiver,
            IPhasedArrayDualWedge dualWedge)
        {
            IsDualWedge.Value = true;
            TransducerBuilder.Initialize(transducer);
            ReceiverBuilder.Initialize(receiver);
            DualWedgeBuilder.Initialize(dualWedge);
        }

        public void Initialize(IPhasedArrayTransducer transducer)
        {
            TransducerBuilder.Initialize(transducer);
        }

        public PhasedArrayProbe BuildResult()
        {
            // Only one wedge is built; the other stays null, and which one is chosen follows the
            // flag.
            var wedge = _isDualWedge ? null : WedgeBuilder.BuildResult();
            // A wedge of model "Unknown" takes its primary offset from the pulser's current
            // primary reference point.
            if (wedge?.Model == "Unknown")
            {
                wedge.Offset.Primary = TransducerBuilder.PrimaryAxisBuilder.ReferencePoint.Value;
            }

            var dualWedge = _isDualWedge ? DualWedgeBuilder.BuildResult() : null;
            var wedgeOffset = _isDualWedge ? dualWedge.Offset : wedge.Offset;
            var angle = _isDualWedge ? dualWedge.Angle : wedge.Angle;

            Func<IObservableValue<TransformationMatrix>> transformDelegate;
            if (_isDualWedge)
            {
                transformDelegate = () => dualWedge.Shape.Transform;
            }
            else
            {
                transformDelegate = () => wedge.Shape.Transform;
            }

            // Each offset component is multiplied by 1000 and the tertiary one is negated, then
            // combined with a rotation about Y by the wedge angle. Example: offset (0.01, 0,
            // 0.005) gives translation (10, 0, -5).
            TransducerBuilder.WedgeTransform =
                TransformationMatrix.CreateTranslation(new Vector(wedgeOffset.Primary * 1000, wedgeOffset.Secondary * 1000, wedgeOffset.Tertiary * -1000))
                * TransformationMatrix.CreateRotationAroundYAxis(Angle.FromDegrees(angle));
            TransducerBuilder.TransformDelegate = transformDelegate;
            var transducer = TransducerBuilder.BuildResult();

            // Outside the Dual case the receiver is the same object as the pulser, which IsValid
            // expects of non-Dual probes.
            var receiver = transducer;
            // Keyed on Type, not on the wedge flag; with a single wedge, dualWedge is null and the
            // separation falls back to 0.
            if (Type.Value == ProbeType.Dual)
            {
                var dualWedgeSeparation = dualWedge?.TransducerSeparation ?? 0.0;
                // Receiver is shifted along the secondary axis by the wedge separation. Example:
                // secondary offset 0.02 and separation 0.015 give a y translation of 5.
                ReceiverBuilder.WedgeTransform =
                    TransformationMatrix.CreateTranslation(new Vector(wedgeOffset.Primary * 1000, (wedgeOffset.Secondary - dualWedgeSeparation) * 1000, wedgeOffset.Tertiary * -1000))
                    * TransformationMatrix.CreateRotationAroundYAxis(Angle.FromDegrees(angle));
                ReceiverBuilder.TransformDelegate = transformDelegate;
                receiver = ReceiverBuilder.BuildResult();
            }

            var probe = new PhasedArrayProbe
            {
                Orientation = Orientation.Value,
                Pulser = transducer,
                Receiver = receiver,
                Wedge = _isDualWedge ? dualWedge : wedge,
                ProbeType = Type.Value,
                IsIntegratedWedge = IsIntegratedWedge.Value
            };
            // The merged shape holds the pulser and the wedge solids only, not the receiver.
            probe.Shape = new TransformableSolidMerged(
                GetComponentSolids(probe),
                transformDelegate);

            return probe;
        }

        /// <summary>
        /// Rejects null, and rejects a non-Dual probe whose receiver differs from its pulser;
        /// otherwise the pulser must validate and exactly one kind of wedge must be valid.
        /// </summary>
        public bool IsValid(IPhasedArrayProbe probe)
        {
            if (probe == null)
            {
                return false;
            }

            if (probe.Receiver != null
                && probe.ProbeType != ProbeType.Dual
                && !probe.Receiver.Equals(probe.Pulser))
            {
                return false;
            }

            return TransducerBuilder.IsValid(probe.Pulser) && WedgesAreValid(probe);
        }

        #region private methods

        /// <summary>
        /// Reacts only to changes of the Value property and ignores other property notifications.
        /// </summary>
        private void OnTransducerReferencePointChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IObservableValue<double>.Value))
            {
                return;
            }

            UpdateWedgeOffsetLimitsFromTransducer();
        }

        /// <summary>
        /// Acts only on "Unknown" wedges; it builds the current transducer and turns its casing
        /// lengths into minimum wedge length, height and width.
        /// </summary>
        private void UpdateWedgeDimensionsFromTransducer(IPhasedArrayWedge wedge)
        {
            if (wedge == null)
            {
                throw new ArgumentNullException(nameof(wedge));
            }

            //if the model ID is unknown, we must calculate the wedge dimensions according to the transducer casing length
            if (wedge.Model == "Unknown")
            {
                var transducer = TransducerBuilder.BuildResult();

                //Wedge length minimum = primary transducer casing length
                var wedgeLengthAndHeight = wedge.CalculateWedgeLengthAndHeightFromTransducerSurfaceLength(transducer.PrimaryAxis.CasingLength);
                WedgeBuilder.Length.Minimum = wedgeLengthAndHeight.Item1;
                WedgeBuilder.Height.Minimum = wedgeLengthAndHeight.Item2;

                //Wedge width minimum = secondary transducer casing length
                var wedgeWidth = wedge.CalculateWedgeWidthFromTransducerSurfaceWidth(transducer.SecondaryAxis.CasingLength);
                WedgeBuilder.Width.Minimum = wedgeWidth;
            }
        }

        /// <summary>
        /// Builds the transducer on every call, even when ValidateLimits is off and nothing is
        /// written.
        /// </summary>
        private void UpdateWedgeOffsetLimitsFromTransducer()
        {
            var transducer = TransducerBuilder.BuildResult();

            if (WedgeBuilder.ValidateLimits)
            {
                WedgeBuilder.OffsetBuilder.Primary.Minimum = transducer.CalculateMinimalWedgePrimaryOffset();
            }
        }

        /// <summary>
        /// Lazy sequence yielding the pulser solid then the wedge solid; both shapes are read only
        /// when enumerated.
        /// </summary>
        internal static IEnumerable<IObservableValue<ISolid>> GetComponentSolids(PhasedArrayProbe probe)
        {
            yield return probe.Pulser.Shape.Solid;
            yield return probe.Wedge.Shape.Solid;
        }

        private bool GetIsDualWedge()
        {
            return _isDualWedge;
        }

        private void SetIsDualWedge(bool isDualWedge)
        {
            _isDualWedge = isDualWedge;
        }

        private void OrientationChanged(TransducerOrientation value, TransducerOrientation previousValue)
        {
            Changed?.Invoke(true);
        }

        /// <summary>
        /// The != check makes a wedge that passes as both single and dual invalid, so exactly one
        /// kind must be valid.
        /// </summary>
        private static bool WedgesAreValid(IPhasedArrayProbe probe)
        {
            var hasValidSingleWedge = probe.Wedge is IPhasedArraySingleWedge
                && PhasedArrayWedgeBuilder.IsValid((IPhasedArraySingleWedge)probe.Wedge);
            var hasValidDualWedge = probe.Wedge is IPhasedArrayDualWedge
                && PhasedArrayDualWedgeBuilder.IsValid((IPhasedArrayDualWedge)probe.Wedge);

            return (hasValidSingleWedge || hasValidDualWedge) && (hasValidSingleWedge != hasValidDualWedge);
        }

        #endregion
    }
}
