/*
 * Turns the encoder readings in each cycle into business-level positions or times. Initialization
 * builds one OutputParameters entry per encoder. The time encoder gets a cycle-ID-to-time
 * generator, and every other encoder gets a data-component position converter plus a distance
 * converter in meters. For each cycle, every entry first runs its cycle converter on the business
 * data, then applies its value converter if it has one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Data;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Data.Process;
using Minoza.BusinessCore.DeveloperSettings;
using Minoza.BusinessCore.Mechanical;
using Minoza.DataComponent;
using Minoza.Model.Inspection;

namespace Minoza.BusinessCore.Pipeline.Factory.Outputs
{
    internal sealed class EncoderDataOutput : OutputBase
    {
        public sealed class ConstructorParameters : ConstructorParametersBase
        {
            public int DataComponentIndex;
            public EncoderIdentifier Identifier;
            public double AcquisitionRate;
            public bool Calibration;

            public IEncoding Encoding;
            public IDataArea DataArea;
        }
        /// <summary>
        /// ValueConverter stays null for the time encoder; ProcessEncoderData skips it in that
        /// case.
        /// </summary>
        public sealed class OutputParameters : OutputParametersBase
        {
            public CycleConverterBase CycleConverter;
            public DataComponentPositionsToBusinessPositions ValueConverter;
        }
        private readonly List<EncoderDataOutput.OutputParameters> _outputParameters = new List<OutputParameters>();

        public IReadOnlyList<OutputParameters> GetOutputParameters()
        {
            return _outputParameters;
        }

        public void InitializeOutputParameters(IReadOnlyList<EncoderDataOutput.ConstructorParameters> encoderDataParameters, bool useDataComponentPatchPositionForEncoderReadings)
        {
            encoderDataParameters.ThrowIfNull();

            // An empty list returns before observers are added or the list is cleared, so any
            // earlier encoder parameters stay in effect.
            if (encoderDataParameters.Count == 0)
            {
                return;
            }

            AddConfigurationObservers(encoderDataParameters);

            _outputParameters.Clear();

            // When encoder data is disabled, the cleared list stays empty and ProcessCycleData
            // does nothing.
            if (DeveloperSettingsFile.CurrentSettings.BusinessPipelineSettings.DisableEncoderData)
            {
                return;
            }

            foreach (EncoderDataOutput.ConstructorParameters ctorParams in encoderDataParameters)
            {
                // Both are required for every entry, including the time encoder, even though it
                // uses neither.
                ctorParams.DataArea.ThrowIfNull();
                ctorParams.Encoding.ThrowIfNull();

                EncoderIdentifier identifier = ctorParams.Identifier;
                int dataComponentIndex = ctorParams.DataComponentIndex;
                var outputParam = new EncoderDataOutput.OutputParameters
                {
                    PipelineConfigurations = ConfigurationObservers[ctorParams.ObservablePipelineConfiguration].Configurations
                };

                // The time encoder is derived from cycle IDs and the acquisition rate rather than
                // from position readings.
                if (identifier.Equals(EncoderIdentifier.TimeEncoderIdentifier))
                {
                    outputParam.CycleConverter = new CycleIdToTimeReadingGenerator(ctorParams.AcquisitionRate);
                }
                else
                {
                    if (useDataComponentPatchPositionForEncoderReadings)
                    {
                        IReadOnlyDiscreteAxis axis = ctorParams.Encoding.GetPatchPositionToDistanceConverter(identifier, UnitType.Meter, ctorParams.DataArea);
                        // Finds the encoder axis mapped to this identifier. First throws if no
                        // mapping exists, which stops initialization.
                        EncoderAxis encoderAxis = ctorParams.Encoding.AxisToEncoderMapping
                            .Where(kvp => kvp.Value.Value.Equals(identifier))
                            .Select(kvp => kvp.Key)
                            .First();

                        outputParam.ValueConverter = new DataComponentPositionsToBusinessPositions(encoderAxis, identifier, axis);
                    }
                    else
                    {
                        // This branch converts raw encoder positions instead of patch positions,
                        // and it passes the calibration flag on to the converter.
                        IReadOnlyDiscreteAxis axis = ctorParams.Encoding.GetEncoderPositionToDistanceConverter(identifier, UnitType.Meter, ctorParams.DataArea, ctorParams.Calibration);
                        outputParam.ValueConverter = new DataComponentPositionsToBusinessPositions(identifier, axis);
                    }

                    // Every non-time encoder reads its values from the data component at the given
                    // index.
                    outputParam.CycleConverter = new DataComponentPositionValuesToBusinessCycleConverter(dataComponentIndex, identifier);
                }

                _outputParameters.Add(outputParam);
            }
        }
        public void ProcessCycleData(BusinessCycleData outBusinessCycleData, ICycleData cycleData)
        {
            foreach (OutputParameters parameters in _outputParameters)
            {
                ProcessEncoderData(outBusinessCycleData, cycleData, parameters);
            }
        }

        private static void ProcessEncoderData(BusinessCycleData outBusinessCycleData,
                                               ICycleData cycleData,
                                               OutputParameters encoderDataParameters)
        {
            // The cycle converter writes into the business data first, so the value converter runs
            // on what has just been written; reversing these two calls would change the input it
            // sees.
            encoderDataParameters.CycleConverter.Convert(cycleData, outBusinessCycleData);
            encoderDataParameters.ValueConverter?.ApplyConversion(outBusinessCycleData);
        }
    }
}
