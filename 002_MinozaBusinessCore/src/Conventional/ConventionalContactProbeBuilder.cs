/*
 * Assembles a conventional contact probe whose wedge is a fixed, read-only placeholder and whose
 * only editable part is the transducer. The constructor locks the wedge fields and fills them with
 * contact defaults. It then derives the wedge's secondary offset from the transducer, and both
 * Initialize overloads and Reset repeat that step so the wedge keeps up with the transducer.
 * BuildResult builds the wedge first, so that the transducer and the probe shape can read the
 * wedge's shape through closures.
 */
namespace Minoza.BusinessCore.Conventional
{
    using Minoza.BusinessCore.Capabilities;
    using Minoza.Model;
    using Minoza.Model.Probe;
    using Minoza.Model.UltrasoundTechnology;

    internal class ConventionalContactProbeBuilder : IConventionalContactProbeBuilder
    {
        /// <summary>
        /// This is the velocity the default wedge gets in DefaultWedgeValues, and it is public so
        /// callers can read the same value.
        /// </summary>
        public const double ContactWedgeVelocity = 25.0;

        public ConventionalTransducerBuilder TransducerBuilder { get; }
        public ConventionalWedgeBuilder WedgeBuilder { get; }

        /// <summary>
        /// Stays SingleElement unless a probe passed to Initialize carries another type.
        /// </summary>
        private ProbeConfigurationType _probeConfigurationType = ProbeConfigurationType.SingleElement;

        IConventionalTransducerBuilder IConventionalContactProbeBuilder.TransducerBuilder => TransducerBuilder;
        IConventionalWedgeBuilder IConventionalContactProbeBuilder.WedgeBuilder => WedgeBuilder;

        private ConventionalContactProbeBuilder(FrequencyCapabilities frequencyCapabilities)
        {
            TransducerBuilder = new ConventionalTransducerBuilder(frequencyCapabilities);

            WedgeBuilder = new ConventionalWedgeBuilder();
            // Every wedge field this class writes is marked read-only here, except Height; the
            // values come from DefaultWedgeValues and SynchronizeWedge.
            WedgeBuilder.Model.IsReadOnly = true;
            WedgeBuilder.Serie.IsReadOnly = true;
            WedgeBuilder.UserDefinedIdentifier.IsReadOnly = true;
            WedgeBuilder.Angle.IsReadOnly = true;
            WedgeBuilder.Velocity.IsReadOnly = true;
            WedgeBuilder.Delay.IsReadOnly = true;
            WedgeBuilder.WaveType.IsReadOnly = true;
            WedgeBuilder.OffsetBuilder.Primary.IsReadOnly = true;
            WedgeBuilder.OffsetBuilder.Secondary.IsReadOnly = true;
            WedgeBuilder.OffsetBuilder.Tertiary.IsReadOnly = true;
            // This caps the primary offset at 0, and SynchronizeWedge always writes exactly 0, the
            // cap itself.
            WedgeBuilder.OffsetBuilder.OverridePrimaryLimits(maximum: 0.0);

            DefaultWedgeValues();
            // Runs once here so that a fresh builder already has a secondary offset that matches
            // the default transducer.
            SynchronizeWedge();
        }

        public static ConventionalContactProbeBuilder Create(
            FrequencyCapabilities frequencyCapabilities) =>
            new ConventionalContactProbeBuilder(frequencyCapabilities);

        public ConventionalProbe BuildResult()
        {
            ConventionalWedge wedge = WedgeBuilder.BuildResult();

            // The wedge is built before the transducer so this closure can capture it; the
            // transducer reads the wedge's transform each time the delegate is called.
            TransducerBuilder.TransformDelegate = () => wedge.Shape.Transform;
            ConventionalTransducer transducer = TransducerBuilder.BuildResult();

            // The probe's solid and transform come through getters, so they are whatever
            // wedge.Shape holds at the moment they are read.
            ConventionalProbe probe = new()
            {
                Pulser = transducer,
                Wedge = wedge,
                Shape = new TransformableSolidDelegated(
                    solidGetter: () => wedge.Shape.Solid,
                    transformGetter: () => wedge.Shape.Transform),
                ProbeConfigurationType = _probeConfigurationType
            };

            return probe;
        }

        public void Initialize(IConventionalTransducer transducer)
        {
            TransducerBuilder.Initialize(transducer);

            SynchronizeWedge();
        }

        public void Initialize(IConventionalProbe probe)
        {
            // Only the pulser and the configuration type are taken from the probe, because this
            // builder's wedge stays at its fixed values.
            Initialize(probe.Pulser);
            _probeConfigurationType = probe.ProbeConfigurationType;
        }

        public void Reset()
        {
            // Only the transducer and the wedge offsets are reset; _probeConfigurationType keeps
            // the value Initialize(probe) last set.
            TransducerBuilder.Reset();

            SynchronizeWedge();
        }

        private void DefaultWedgeValues()
        {
            WedgeBuilder.Model.SetValue("Contact");
            WedgeBuilder.Serie.SetValue("Default");
            WedgeBuilder.UserDefinedIdentifier.SetValue("");
            WedgeBuilder.Angle.SetValue(value: 0.0);
            WedgeBuilder.Height.SetValue(value: 0.0);
            WedgeBuilder.Velocity.SetValue(value: ContactWedgeVelocity);
            WedgeBuilder.Delay.SetValue(value: 0.0);
            WedgeBuilder.WaveType.SetValue(value: WaveType.Longitudinal);
            WedgeBuilder.OffsetBuilder.Tertiary.SetValue(value: 0.0);
        }

        private void SynchronizeWedge()
        {
            // A transducer is built here only to read its element size. A rectangular element of
            // width 10 gives a secondary offset of 10, a round one of diameter 6 gives 6, and
            // neither gives 0. Rectangular is checked first, so it wins if both are set.
            ConventionalTransducer transducer = TransducerBuilder.BuildResult();

            WedgeBuilder.OffsetBuilder.Primary.SetValue(value: 0.0);
            if (transducer.RectangularElement != null)
            {
                WedgeBuilder.OffsetBuilder.Secondary.SetValue(value: transducer.RectangularElement.Width);
            }
            else if (transducer.RoundElement != null)
            {
                WedgeBuilder.OffsetBuilder.Secondary.SetValue(value: transducer.RoundElement.Diameter);
            }
            else
            {
                WedgeBuilder.OffsetBuilder.Secondary.SetValue(value: 0.0);
            }
        }
    }
}
