using System;
using BaseUtil.Net.Unit;
using Minoza.DataComponent;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline.Configuration;

namespace Minoza.BusinessCore.Data.Process
{
    /// <summary>
    /// Converts cycle ids (cycle number) to Time Reading in seconds
    /// </summary>
    internal class CycleIdToTimeReadingGenerator : CycleConverterBase
    {
        private readonly double _acquisitionRateMultiplier;
        private readonly EncoderData _encoderData ;

        /// <summary>
        /// Contructor of the Converter
        /// </summary>
        /// <param name="acquisitionRate">In HZ (cycles/s)</param>
        public CycleIdToTimeReadingGenerator(double acquisitionRate)
        {
            // The reciprocal is stored so each conversion is a multiply; a rate of zero gives an
            // infinite multiplier.
            _acquisitionRateMultiplier = 1.0 / acquisitionRate;

            // One EncoderData instance is reused for every cycle, so each reading written into a
            // cycle refers to the same object and is overwritten by the next conversion.
            _encoderData = new EncoderData
            {
                Identifier = EncoderIdentifier.TimeEncoderIdentifier,
                Unit = UnitType.Second,
                Value = 0.0,
                IsInsideDataArea = true
            };
        }

        /// <summary>
        /// Convert method
        /// </summary>
        public override bool Convert(ICycleData dataLayerCycle, BusinessCycleData businessCycleData)
        {
            _encoderData.Value = GetValue(dataLayerCycle.CycleID);
            _encoderData.IsInsideDataArea = true;
            businessCycleData.EncoderReadings[ EncoderIdentifier.TimeEncoderIdentifier ] = _encoderData;

            // This converter never reports failure, so it never breaks the composite chain.
            return true;
        }

        /// <summary>
        /// Compputes the time value
        /// (Specific method to convert the data in the brain)
        /// </summary>
        /// <param name="cycleId">Identifier of the cycle to process and convert</param>
        /// <returns>Time value as a double</returns>
        public double GetValue(ulong cycleId)
        {
            return cycleId * _acquisitionRateMultiplier;
        }

        protected override void InitializeFoundConfiguration(ConfigurationBase configurationBase)
        { }
    }
}
