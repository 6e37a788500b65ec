/*
 * Edits a conventional probe as a pulser transducer plus a wedge, together with a single/dual
 * configuration choice and an integrated-wedge flag. Initialize loads an existing probe and first
 * places the pulser element from the wedge's velocity, delay and angle. BuildResult builds the
 * wedge, centered when IsCenteredAtZero holds. It then places the pulser with a transform made
 * from the wedge offsets and angle, and merges both solids into one probe shape. IsValid checks a
 * probe against this builder's current capabilities and primary-offset maximum without changing
 * any state.
 */
namespace Minoza.BusinessCore.Conventional
{
    using System;
    using System.Collections.Generic;

    using Minoza.BusinessCore.Capabilities;
    using Minoza.Model;
    using Minoza.Model.Probe;

    using FoundationCLI.Geometry3D;

    using BaseUtil.Net.Math;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Builder;


    internal sealed class ConventionalProbeBuilder : IConventionalProbeBuilder
    {
        public IChoiceValue<ProbeConfigurationType> Type { get; }
        public IObservableValue<bool> IsIntegratedWedge { get; }

        public ConventionalTransducerBuilder PulserTransducerBuilder { get; }
        public ConventionalWedgeBuilder WedgeBuilder { get; }

        IConventionalTransducerBuilder IConventionalProbeBuilder.PulserTransducerBuilder => PulserTransducerBuilder;
        IConventionalWedgeBuilder IConventionalProbeBuilder.WedgeBuilder => WedgeBuilder;

        private ConventionalProbeBuilder(FrequencyCapabilities frequencyCapabilities)
        {
            // The configuration can only be one of these two choices.
            Type = new ChoiceValueBuilder<ProbeConfigurationType>()
                .SetValue(value: ProbeConfigurationType.SingleElement)
                .SetAvailableItemsLocal(
                    availableItems: new List<ProbeConfigurationType>()
                    {
                        ProbeConfigurationType.SingleElement,
                        ProbeConfigurationType.DualElement
                    })
                .BuildResult($"{nameof(ConventionalProbeBuilder)}.{nameof(Type)}");

            PulserTransducerBuilder = new ConventionalTransducerBuilder(frequencyCapabilities);

            WedgeBuilder = new ConventionalWedgeBuilder();

            IsIntegratedWedge = new ObservableValueBuilder<bool>()
                .SetValue(value: false)
                .BuildResult($"{nameof(ConventionalProbeBuilder)}.{nameof(IsIntegratedWedge)}");

            // Reset repeats the defaults set above and also resets both sub-builders, so a new
            // builder starts in the same state as one after Reset.
            Reset();
        }

        /// <summary>
        /// Same as Create: both only run the constructor.
        /// </summary>
        public static ConventionalProbeBuilder CreateDefault(
            FrequencyCapabilities frequencyCapabilities)
        {
            return new ConventionalProbeBuilder(frequencyCapabilities);
        }

        public static ConventionalProbeBuilder Create(
            FrequencyCapabilities frequencyCapabilities)
        {
            return new ConventionalProbeBuilder(frequencyCapabilities);
        }

        public void Reset()
        {
            PulserTransducerBuilder.Reset();
            WedgeBuilder.Reset();
            Type.Value = ProbeConfigurationType.SingleElement;
            IsIntegratedWedge.Value = false;
        }

        public void Initialize(IConventionalProbe probe)
        {
            if (probe == null)
            {
                throw new ArgumentNullException(nameof(probe));
            }

            double elementX = 0;
            double elementY = 0;
            if (probe.Wedge != null)
            {
                // Height is velocity times delay, split by the wedge angle and scaled by 1000.
                // With a height of 0.01 and angle 0, elementX = 0 and elementY = -10; at 90
                // degrees, elementX ≈ 10 and elementY ≈ 0. Without a wedge, both stay 0.
                double wedgeHeight = probe.Wedge.Velocity * probe.Wedge.Delay;
                double wedgeAngle = AngleConversion.ConvertDegreesToRadians(angleInDegrees: probe.Wedge.WedgeAngle);
                elementY = Math.Cos(wedgeAngle) * wedgeHeight * -1000;
                elementX = Math.Sin(wedgeAngle) * wedgeHeight * 1000;
            }

            // The coordinates are written onto the element reached through the passed probe
            // itself. The rectangular element is checked first, and a pulser with neither element
            // type is left unplaced.
            if (probe.Pulser.RectangularElement != null)
            {
                probe.Pulser.RectangularElement.ElementX = elementX;
                probe.Pulser.RectangularElement.ElementY = elementY;
            }
            else if (probe.Pulser.RoundElement != null)
            {
                probe.Pulser.RoundElement.ElementX = elementX;
                probe.Pulser.RoundElement.ElementY = elementY;
            }

            // The pulser is loaded after its element is positioned, so the builder picks up the
            // new coordinates.
            PulserTransducerBuilder.Initialize(probe.Pulser);
            WedgeBuilder.Initialize(probe.Wedge);
            Type.Value = probe.ProbeConfigurationType;
            IsIntegratedWedge.Value = probe.IsIntegratedWedge;
        }

        public void Initialize(IConventionalTransducer pulser)
        {
            // Only the pulser changes; the wedge, Type and IsIntegratedWedge keep their current
            // values.
            PulserTransducerBuilder.Initialize(pulser);
        }

        public void Initialize(IConventionalTransducer pulser, IConventionalWedge wedge)
        {
            PulserTransducerBuilder.Initialize(pulser);
            WedgeBuilder.Initialize(wedge);
        }

        public ConventionalProbe BuildResult()
        {
            bool isCenteredAtZero = IsCenteredAtZero();
            // The wedge is built first because both the offsets below and the transducer's
            // transform closure depend on it.
            ConventionalWedge wedge = WedgeBuilder.BuildResult(isCenteredAtZero: isCenteredAtZero);
            ConventionalWedgeOffset offset = wedge.Offset;

            // The tertiary offset is negated for z, and the translation is combined with a
            // rotation about the Y axis by the wedge angle in degrees.
            PulserTransducerBuilder.WedgeTransform =
                TransformationMatrix.CreateTranslation(offset: new Vector(
                    x: (double)offset.Primary * 1000, // To mm
                    y: (double)offset.Secondary * 1000, // To mm
                    z: -(double)offset.Tertiary * 1000)) // To mm
                * TransformationMatrix.CreateRotationAroundYAxis(
                    angle: Angle.FromDegrees(WedgeBuilder.WedgeAngle.Value));

            // This delegate reads wedge.Shape.Transform each time it is called, not once here.
            PulserTransducerBuilder.TransformDelegate = () => wedge.Shape.Transform;
            ConventionalTransducer pulser = PulserTransducerBuilder.BuildResult();

            ConventionalProbe probe = new()
            {
                Pulser = pulser,
                Wedge = wedge,

                ProbeConfigurationType = Type.Value,
                IsIntegratedWedge = IsIntegratedWedge.Value
            };
            // Shape is set after the initializer because GetComponentSolids and the getter need
            // the probe object itself; the getter reads probe.Wedge on every call.
            probe.Shape = new TransformableSolidMerged(
                solids: GetComponentSolids(probe: probe),
                transformGetter: () => probe.Wedge.Shape.Transform);

            return probe;
        }

        /// <summary>
        /// As an iterator it reads nothing until enumerated, and each enumeration yields the
        /// probe's current pulser solid first, then the wedge solid.
        /// </summary>
        internal static IEnumerable<IObservableValue<ISolid>> GetComponentSolids(ConventionalProbe probe)
        {
            yield return probe.Pulser.Shape.Solid;
            yield return probe.Wedge.Shape.Solid;
        }

        public bool IsValid(IConventionalProbe probe)
        {
            if (probe == null)
            {
                return false;
            }

            // The && stops early, so the wedge is not checked when the pulser fails. The wedge is
            // checked against this builder's current primary-offset maximum, so the result depends
            // on builder state.
            return PulserTransducerBuilder.IsValid(transducer: probe.Pulser) &&
                ConventionalWedgeBuilder.IsValid(probe.Wedge, WedgeBuilder.OffsetBuilder.Primary.Maximum);
        }

        private bool IsCenteredAtZero()
        {
            // All four conditions must hold. A SingleElement probe, or a dual one with a 2-degree
            // wedge angle, is never centered. The primary offset must be approximately -1e-06, not
            // 0.
            return Type.Value == ProbeConfigurationType.DualElement &&
                IsIntegratedWedge.Value &&
                Comparison.AreApproximatelyEqual(0.0, WedgeBuilder.WedgeAngle.Value) &&
                Comparison.AreApproximatelyEqual(-1e-06, WedgeBuilder.OffsetBuilder.Primary.Value);
        }
    }
}
