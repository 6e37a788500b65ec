using System.Collections.Generic;
using Minoza.BusinessCore.Mechanical;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// The data of one business cycle, filled by the process chain and the outputs, then handed to the
    /// model layer as <see cref="IBusinessCycleData"/>. Besides the data it carries the raw cycle id and
    /// the patch positions the position converters compute.
    /// </summary>
    internal sealed class BusinessCycleData : IBusinessCycleData
    {
        public BusinessCycleData()
        {
            AScanSamples = new AScanSamplesCollection();
            AScanFormations = new AScanFormationCollection();
            CScans = new CScanDataCollection();
            MultiContextCScans = new CScanDataCollection();
            MultiContextCScanDataEnvelopes = new MultiContextCScanEnvelopeDataCollection();
            EncoderReadings = new Dictionary<EncoderIdentifier, IEncoderData>();
            GateSynchronization = new GateSynchronization();
        }

        public AScanSamplesCollection AScanSamples { get; private set; }

        public AScanFormationCollection AScanFormations { get; private set; }

        public CScanDataCollection CScans { get; private set; }

        public CScanDataCollection MultiContextCScans { get; private set; }

        public MultiContextCScanEnvelopeDataCollection MultiContextCScanDataEnvelopes { get; private set; }

        public Dictionary<EncoderIdentifier, IEncoderData> EncoderReadings { get; private set; }

        public GateSynchronization GateSynchronization { get; private set; }

        /// <summary>
        /// Cycle id given by the acquisition.
        /// </summary>
        public ulong RawCycleId { get; set; }

        public double PatchScanAxisPosition { get; set; }

        public int PatchScanAxisIndex { get; set; }

        public int PatchScanAxisIndexCount { get; set; }

        public double PatchIndexAxisPosition { get; set; }

        IReadOnlyList<AScanSamples> IBusinessCycleData.AScanSamples => AScanSamples;

        IReadOnlyList<IAScanFormation> IBusinessCycleData.AScanFormations => AScanFormations;

        IReadOnlyList<ICScanDataCollectionByContext> IBusinessCycleData.CScans => CScans;

        IReadOnlyList<ICScanDataCollectionByContext> IBusinessCycleData.MultiContextCScans => MultiContextCScans;

        IReadOnlyList<IMultiContextCScanEnvelopeData> IBusinessCycleData.MultiContextCScanDataEnvelopes => MultiContextCScanDataEnvelopes;

        IReadOnlyDictionary<EncoderIdentifier, IEncoderData> IBusinessCycleData.EncoderReadings => EncoderReadings;

        IGateSynchronization IBusinessCycleData.GateSynchronization => GateSynchronization;

        /// <summary>
        /// Empties every collection and resets the cycle id and positions, so the object can be refilled
        /// for the next cycle.
        /// </summary>
        public void Clear()
        {
            AScanSamples.Clear();
            AScanFormations.Clear();
            CScans.Clear();
            MultiContextCScans.Clear();
            MultiContextCScanDataEnvelopes.Clear();
            EncoderReadings.Clear();
            GateSynchronization = new GateSynchronization();
            RawCycleId = 0;
            PatchScanAxisPosition = 0.0;
            PatchScanAxisIndex = 0;
            PatchScanAxisIndexCount = 0;
            PatchIndexAxisPosition = 0.0;
        }

        /// <summary>
        /// A deep copy: the collections and their data are cloned, encoder readings are copied.
        /// </summary>
        public BusinessCycleData Clone()
        {
            var clone = new BusinessCycleData
            {
                AScanSamples = AScanSamples.Clone(),
                AScanFormations = AScanFormations.Clone(),
                CScans = CScans.Clone(),
                MultiContextCScans = MultiContextCScans.Clone(),
                MultiContextCScanDataEnvelopes = MultiContextCScanDataEnvelopes.Clone(),
                GateSynchronization = new GateSynchronization(GateSynchronization),
                RawCycleId = RawCycleId,
                PatchScanAxisPosition = PatchScanAxisPosition,
                PatchScanAxisIndex = PatchScanAxisIndex,
                PatchScanAxisIndexCount = PatchScanAxisIndexCount,
                PatchIndexAxisPosition = PatchIndexAxisPosition,
            };

            foreach (var reading in EncoderReadings)
            {
                clone.EncoderReadings[reading.Key] = Copy(reading.Value);
            }

            return clone;
        }

        /// <summary>
        /// Marks all the data of the cycle as missed (or not).
        /// </summary>
        public void SetMissedStatus(bool value)
        {
            AScanSamples.SetMissedStatus(value);
            AScanFormations.SetMissedStatus(value);
            CScans.SetMissedStatus(value);
            MultiContextCScans.SetMissedStatus(value);
            MultiContextCScanDataEnvelopes.SetMissedStatus(value);
        }

        private static IEncoderData Copy(IEncoderData reading)
        {
            // Only EncoderData is mutable; other readings are shared as they are.
            var encoderData = reading as EncoderData;
            if (encoderData == null)
            {
                return reading;
            }

            return new EncoderData
            {
                Identifier = encoderData.Identifier,
                Value = encoderData.Value,
                Unit = encoderData.Unit,
                IsInsideDataArea = encoderData.IsInsideDataArea,
                RawPatchPosition = encoderData.RawPatchPosition,
                IsRawPatchPositionValid = encoderData.IsRawPatchPositionValid,
                RawEncoderPosition = encoderData.RawEncoderPosition,
                IsRawEncoderPositionValid = encoderData.IsRawEncoderPositionValid,
            };
        }
    }
}
