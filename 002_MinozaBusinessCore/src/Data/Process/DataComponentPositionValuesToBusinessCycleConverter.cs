/*
 * Copies one encoder's raw position and one component of the patch index from a data-layer cycle
 * into a single reused EncoderData, which is stored under the encoder's identifier in the business
 * cycle. When a value is missing, it is written as zero and flagged invalid instead of failing, so
 * Convert returns true in every case. DataComponentPositionsToBusinessPositions later reads these
 * raw positions to compute distances.
 */
using System;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.Mechanical;
using Minoza.DataComponent;

namespace Minoza.BusinessCore.Data.Process
{
    /// <summary>
    /// Converts the raw values of a specific position index to utilisable encoder readings,
    /// based on its index in the data component and the given encoder identifier.
    /// </summary>
    internal class DataComponentPositionValuesToBusinessCycleConverter : CycleConverterBase
    {
        private readonly int _dataComponentIndex;
        private readonly uint _rawIdentifier;
        private readonly EncoderData _encoderData;

        public DataComponentPositionValuesToBusinessCycleConverter(
            int dataComponentIndex,
            EncoderIdentifier identifier)
        {
            identifier.ThrowIfNull();

            // Time readings are produced from cycle ids by CycleIdToTimeReadingGenerator, so this
            // converter refuses that identifier.
            if (identifier.Equals(EncoderIdentifier.TimeEncoderIdentifier))
            {
                throw new ArgumentException("Cannot use TimeEncoderIdentifier for encoder positions");
            }

            _dataComponentIndex = dataComponentIndex;
            // The raw form of the identifier is cached because the data-layer encoder dictionary
            // is keyed by it.
            _rawIdentifier = identifier.ToUint();
            // This one instance is reused for every cycle, so each Convert call overwrites the
            // object that was stored in the previous business cycle.
            _encoderData = new EncoderData
            {
                Identifier = identifier,
                Unit = BaseUtil.Net.Unit.UnitType.EncoderTick,
                Value = 0.0,
                IsInsideDataArea = true,
                RawPatchPosition = 0,
                RawEncoderPosition = 0
            };

        }

        /// <summary>
        /// Convert a dataLayer cycle to a BusinessCore cycleData
        /// </summary>
        /// <param name="dataLayerCycle">the datalayer cycle to convert</param>
        /// <param name="businessCycleData">the output businessCore cycle</param>
        public override bool Convert(ICycleData dataLayerCycle, BusinessCycleData businessCycleData)
        {
            // Every status other than OutOfPatchData counts as inside the data area.
            bool isInsideDataArea = !(dataLayerCycle.Status == CycleDataStatus.OutOfPatchData);

            _encoderData.IsInsideDataArea = isInsideDataArea;
            // The reading is stored before its raw fields are filled in; because it is the same
            // object, the updates below are still seen through the dictionary.
            businessCycleData.EncoderReadings[_encoderData.Identifier] = _encoderData;

            if (dataLayerCycle.Encoders.ContainsKey(_rawIdentifier))
            {
                _encoderData.RawEncoderPosition = dataLayerCycle.Encoders[_rawIdentifier].Position;
                _encoderData.IsRawEncoderPositionValid = true;
            }
            else
            {
                _encoderData.RawEncoderPosition = 0;
                _encoderData.IsRawEncoderPositionValid = false;
            }

            IPosition patchPosition = dataLayerCycle.PatchPosition;

            // The index vector can have fewer components than this converter's index; for example,
            // index 1 against a one-component position yields zero, marked invalid.
            if (_dataComponentIndex < patchPosition.Index.Count)
            {
                _encoderData.RawPatchPosition = patchPosition.Index[_dataComponentIndex];
                _encoderData.IsRawPatchPositionValid = true;
            }
            else
            {
                _encoderData.RawPatchPosition = 0;
                _encoderData.IsRawPatchPositionValid = false;
            }

            return true;
        }

        protected override void InitializeFoundConfiguration(Pipeline.Configuration.ConfigurationBase configurationBase)
        { }
    }
}
