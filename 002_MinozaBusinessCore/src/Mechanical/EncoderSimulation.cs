/*
 * Turns manual encoder positions given in millimetres into encoder ticks and writes them, along
 * with the chosen simulation mode, into the EncoderSimulatorConfiguration found among the
 * configuration trees. The mode and the manual tick position are held in static state, so all
 * instances share them and they are kept even when no configuration is found at call time. A
 * position is measured from the data area start of its encoder's axis, scaled by resolution,
 * rounded, and negated for inverse polarity. An encoder missing from the encoding yields a
 * sentinel, so its slot is left unchanged.
 */
namespace Minoza.BusinessCore.Mechanical
{
    using System;
    using System.Collections.Generic;
    using BaseUtil.Net.Extensions;
    using DataComponent;
    using DataComponent.ProcessConfiguration;
    using Pipeline;
    using RAWCycleDataFile;

    /// <inheritdoc/>
    public class EncoderSimulation : IEncoderSimulation
    {
        /// <summary>
        /// Encoder value that is considered invalid.
        /// </summary>
        private const int InvalidEncoderValue = int.MinValue;

        /// <summary>
        /// Last known manual tick position
        /// </summary>
        private static readonly EditablePosition LastKnownManualTickPosition = new(PositionUnitType.PatchIndex);

        /// <summary>
        /// Identifier of the first encoder.
        /// </summary>
        private static readonly EncoderIdentifier FirstEncoderIdentifier = EncoderIdentifier.Create(0);

        /// <summary>
        /// Identifier of the second encoder.
        /// </summary>
        private static readonly EncoderIdentifier SecondEncoderIdentifier = EncoderIdentifier.Create(1);

        /// <summary>
        /// Invoked on every setter call rather than once, so each call sees the configuration trees
        /// as they are at that moment.
        /// </summary>
        private readonly ConfigurationTreeRetrieverHandler _configurationTreeRetriever;

        private readonly IEncoding _encoding;
        /// <summary>
        /// Only read in MmToEncoderTicks, to get the scan or index start offset for an axis.
        /// </summary>
        private readonly IDataArea _dataArea;

        /// <summary>
        /// Gives the shared mode a LoopAround default before any instance exists or any setter
        /// runs.
        /// </summary>
        static EncoderSimulation()
        {
            LastKnownEncoderSimulationType = EncoderSimulatorConfiguration.EncoderSimulationType.LoopAround;
        }

        /// <summary>
        /// Method that retrieves the <see cref="IEnumerable{T}"/> of <see cref="ConfigurationTree"/>.
        /// </summary>
        /// <returns>The configuration trees.</returns>
        public delegate IEnumerable<ConfigurationTree> ConfigurationTreeRetrieverHandler();

        /// <summary>
        /// Static, so a mode set through one instance is visible through every other.
        /// </summary>
        internal static EncoderSimulatorConfiguration.EncoderSimulationType LastKnownEncoderSimulationType { get; private set; }

        /// <summary>
        /// Exposes the same shared object, typed as Position.
        /// </summary>
        internal static Position LastKnownManualPatchPosition => LastKnownManualTickPosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="EncoderSimulation"/> class.
        /// </summary>
        /// <param name="configurationTreeRetriever">
        /// Method to retrieve the <see cref="IEnumerable{T}"/> of <see cref="ConfigurationTree"/>.
        /// </param>
        /// <param name="encoding">
        /// The <see cref="IEncoding"/> instance used to retrieve encoder resolution.
        /// </param>
        /// <param name="dataArea">
        /// The <see cref="IDataArea"/> instance used to retrieve data area information.
        /// </param>
        public EncoderSimulation(ConfigurationTreeRetrieverHandler configurationTreeRetriever, IEncoding encoding, IDataArea dataArea)
        {
            _ = configurationTreeRetriever.ThrowIfNull(nameof(configurationTreeRetriever));
            _ = encoding.ThrowIfNull(nameof(encoding));

            _configurationTreeRetriever = configurationTreeRetriever;
            _encoding = encoding;
            _dataArea = dataArea;
        }

        /// <inheritdoc/>
        public void SetEncoderSimulationType(Model.Inspection.Encoder.EncoderSimulationType encoderSimulationType)
        {
            // The shared mode is updated before the configuration lookup, so the choice is
            // remembered even when the method then returns early.
            LastKnownEncoderSimulationType = Convert(encoderSimulationType);
            var encoderConfiguration = GetEncoderConfiguration();
            if (encoderConfiguration == null)
            {
                return;
            }

            encoderConfiguration.IterationType = LastKnownEncoderSimulationType;
        }

        /// <inheritdoc/>
        public void SetEncoderPosition(double firstPositionInMillimeter, double secondPositionInMillimeter)
        {
            var encoderConfiguration = GetEncoderConfiguration();
            if (encoderConfiguration == null)
            {
                return;
            }

            // A missing encoder gives InvalidEncoderValue, and its slot keeps its last position,
            // as the single-encoder overload does.
            int firstTickPosition = MmToEncoderTicks(FirstEncoderIdentifier, firstPositionInMillimeter);
            int secondTickPosition = MmToEncoderTicks(SecondEncoderIdentifier, secondPositionInMillimeter);
            // The position is sized to the number of axis mappings before slots 0 and 1 are
            // written.
            LastKnownManualTickPosition.ResizeIndex(_encoding.AxisToEncoderMapping.Count);
            using (var scopedAccess = new EditablePosition.ScopedDangerousAccess(LastKnownManualTickPosition))
            {
                // Slot 0 takes the first encoder and slot 1 the second, by identifier rather than
                // by axis.
                if (firstTickPosition != InvalidEncoderValue)
                {
                    scopedAccess.Index[0] = firstTickPosition;
                }

                if (secondTickPosition != InvalidEncoderValue)
                {
                    scopedAccess.Index[1] = secondTickPosition;
                }
            }

            // Hands the shared position to the configuration, so it holds whichever slots were
            // updated above plus any earlier values.
            encoderConfiguration.ManualPatchPosition = LastKnownManualTickPosition;
        }

        /// <inheritdoc/>
        public void SetEncoderPosition(EncoderIdentifier encoderIdentifier, double positionInMillimeter)
        {
            EncoderSimulatorConfiguration encoderConfiguration = GetEncoderConfiguration();
            if (encoderConfiguration == null)
            {
                return;
            }

            // Encoders outside the current inspection are ignored, and the shared position is left
            // untouched.
            if (!_encoding.IsEncoderInCurrentInspection(encoderIdentifier))
            {
                return;
            }

            int tickPosition = MmToEncoderTicks(encoderIdentifier, positionInMillimeter);

            if (tickPosition == InvalidEncoderValue)
            {
                return;
            }

            Model.Inspection.EncoderAxis axis = _encoding.GetAxisFromEncoderIdentifier(encoderIdentifier);

            SetTickPosition(axis, tickPosition);

            encoderConfiguration.ManualPatchPosition = LastKnownManualTickPosition;
        }

        /// <inheritdoc/>
        public double MillimeterToTick(double valueInMillimeter, double encoderResolution)
        {
            // Example: 2.5 mm at resolution 10 gives 25 ticks; 0.25 mm gives 2.5, which rounds
            // away from zero to 3.
            return Math.Round(valueInMillimeter * encoderResolution, MidpointRounding.AwayFromZero);
        }

        /// <inheritdoc/>
        public double TickToMillimeter(double valueInTicks, double encoderResolution)
        {
            // Keeps three decimals, for example 1234 ticks at resolution 1000 gives 1.234 mm.
            return Math.Round(valueInTicks / encoderResolution, 3, MidpointRounding.AwayFromZero);
        }

        private void SetTickPosition(Model.Inspection.EncoderAxis axis, int encoderTicks)
        {
            // An Index axis maps to slot 1, and every other axis maps to slot 0.
            int axisIndex = axis == Model.Inspection.EncoderAxis.Index ? 1 : 0;

            LastKnownManualTickPosition.ResizeIndex(_encoding.AxisToEncoderMapping.Count);
            using var scopedAccess = new EditablePosition.ScopedDangerousAccess(LastKnownManualTickPosition);
            scopedAccess.Index[axisIndex] = encoderTicks;
        }

        private int MmToEncoderTicks(EncoderIdentifier encoderIdentifier, double positionMm)
        {
            if (!_encoding.Encoders.TryGetValue(encoderIdentifier, out IEncoder encoder))
            {
                return InvalidEncoderValue;
            }

            var axis = _encoding.GetAxisFromEncoderIdentifier(encoderIdentifier);

            // A Scan axis is measured from ScanStart, and any other axis from IndexStart.
            double startPosition = axis == Model.Inspection.EncoderAxis.Scan ? _dataArea.ScanStart.Value : _dataArea.IndexStart.Value;

            // Example: 12 mm with a scan start of 10 and resolution 20 gives (12 - 10) * 20 = 40
            // ticks.
            var tickPosition = RoundUp((positionMm - startPosition) * encoder.Resolution.Value);

            // The sign is flipped after rounding, so 40 ticks become -40 for an inverse encoder.
            if (encoder.Polarity.Value == Model.Inspection.Encoder.Polarity.Inverse)
            {
                tickPosition *= -1;
            }

            return tickPosition;
        }

        private static int RoundUp(double value)
        {
            // Adds 0.5 and then truncates toward zero. For example, 2.5 becomes 3 and 2.4 becomes
            // 2, while -2.6 becomes -2.1 and then -2.
            return (int)(value + 0.5);
        }

        private EncoderSimulatorConfiguration GetEncoderConfiguration()
        {
            // Returns null when the lookup fails, and each setter treats null as a reason to
            // return without doing anything.
            return PipelineConfigurationUtils.TryGetSingleConfigurationByType(_configurationTreeRetriever(), out EncoderSimulatorConfiguration encoderSimulatorConfiguration) ? encoderSimulatorConfiguration : null;
        }

        private static EncoderSimulatorConfiguration.EncoderSimulationType Convert(Model.Inspection.Encoder.EncoderSimulationType encoderSimulationType)
        {
            // Random and Manual are mapped explicitly, and any other value becomes LoopAround.
            switch (encoderSimulationType)
            {
                case Model.Inspection.Encoder.EncoderSimulationType.Random:
                    return EncoderSimulatorConfiguration.EncoderSimulationType.Random;
                case Model.Inspection.Encoder.EncoderSimulationType.Manual:
                    return EncoderSimulatorConfiguration.EncoderSimulationType.ManualControl;
                default:
                    return EncoderSimulatorConfiguration.EncoderSimulationType.LoopAround;
            }
        }
    }
}
