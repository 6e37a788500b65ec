/*
 * Routes encoder readings into observable position values while an acquisition runs. The owner
 * reports state changes through OnStateChanged and calls Process with readings keyed by business
 * encoder identifier. The encoder chosen for the scan axis decides where the reading goes: a time
 * encoder sets the time position, and any other encoder sets the distance position and its
 * out-of-patch flag. Raster inspections also feed the index position. A reading missing from the
 * dictionary leaves the matching observable at its last value.
 */
#region Minoza

using System.Collections.Generic;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Mechanical;
using BusinessEncoderIdentifier = Minoza.BusinessCore.Mechanical.EncoderIdentifier;

#endregion // Minoza

namespace Minoza.Model.Inspection.Encoder
{
    public class EncoderProcess
    {
        /// <summary>
        /// Encoder choice per axis, read again on every Process call, so a changed choice applies
        /// from the next batch. The Scan entry must exist, and for raster also the Index entry, or
        /// the dictionary indexer throws.
        /// </summary>
        private readonly IReadOnlyDictionary<EncoderAxis, IChoiceProperty<EncoderIdentifier>> _encoderIdentifierMap;
        private readonly IEncoding _encoding;

        private readonly EncoderIdentifierConverter _encoderIdentifierConverter = new EncoderIdentifierConverter();

        private readonly ObservableValue<double> _scanPositionDistance;
        private readonly ObservableValue<double> _scanPositionTime;
        private readonly ObservableValue<double> _indexPosition;
        private readonly ObservableValue<bool> _isScanOutOfPatch;

        /// <summary>
        /// Starts in Setup, so Process ignores all readings until OnStateChanged reports
        /// Acquisition.
        /// </summary>
        private State _state = State.Setup;

        public EncoderProcess(IReadOnlyDictionary<EncoderAxis, IChoiceProperty<EncoderIdentifier>> encoderIdentifierMap, IEncoding encoding, ObservableValue<double> scanPositionDistance, ObservableValue<double> scanPositionTime, ObservableValue<double> indexPosition, ObservableValue<bool> isScanOutOfPatch)
        {
            _encoderIdentifierMap = encoderIdentifierMap;
            _encoding = encoding;

            _scanPositionTime = scanPositionTime;
            _scanPositionDistance = scanPositionDistance;
            _indexPosition = indexPosition;
            _isScanOutOfPatch = isScanOutOfPatch;
        }

        public void OnStateChanged(State state)
        {
            _state = state;
        }

        public void Process(IReadOnlyDictionary<BusinessEncoderIdentifier, EncoderData> encoderDataCollection)
        {
            if (_state != State.Acquisition)
                return;

            EncoderIdentifier encoderIdentifier = _encoderIdentifierMap[EncoderAxis.Scan].Value;

            BusinessEncoderIdentifier businessEncoderIdentifier = _encoderIdentifierConverter.Convert(encoderIdentifier);

            // A time-based scan has no spatial position or patch bounds, so only the time value is
            // set and the index axis is skipped even for raster inspections.
            if (businessEncoderIdentifier == BusinessEncoderIdentifier.TimeEncoderIdentifier)
            {
                ProcessScanTimeEncoder(businessEncoderIdentifier, encoderDataCollection);
                return;
            }

            ProcessScanDistanceEncoder(businessEncoderIdentifier, encoderDataCollection);

            // Only raster inspections step along the index axis; other types leave the index
            // position unchanged.
            if (_encoding.InspectionType.Value == InspectionType.Raster)
            {
                EncoderIdentifier identifier = _encoderIdentifierMap[EncoderAxis.Index].Value;
                BusinessEncoderIdentifier businessIdentifier = _encoderIdentifierConverter.Convert(identifier);

                ProcessIndexEncoder(businessIdentifier, encoderDataCollection);
            }
        }

        private void ProcessScanTimeEncoder(BusinessEncoderIdentifier businessEncoderIdentifier, IReadOnlyDictionary<BusinessEncoderIdentifier, EncoderData> encoderDataCollection)
        {
            if (!encoderDataCollection.TryGetValue(businessEncoderIdentifier, out EncoderData encoderData))
                return;

            double value = encoderData.Value;
            _scanPositionTime.SetValue(value);
        }

        private void ProcessScanDistanceEncoder(BusinessEncoderIdentifier businessEncoderIdentifier, IReadOnlyDictionary<BusinessEncoderIdentifier, EncoderData> encoderDataCollection)
        {
            if (!encoderDataCollection.TryGetValue(businessEncoderIdentifier, out EncoderData encoderData))
                return;

            double value = encoderData.Value;
            // IsInsideDataArea is inverted, so the published flag is true when the scan reading
            // lies outside the patch.
            bool isScanOutOfPatch = !encoderData.IsInsideDataArea;

            _scanPositionDistance.SetValue(value);
            _isScanOutOfPatch.SetValue(isScanOutOfPatch);
        }

        private void ProcessIndexEncoder(BusinessEncoderIdentifier businessEncoderIdentifier, IReadOnlyDictionary<BusinessEncoderIdentifier, EncoderData> encoderDataCollection)
        {
            if (!encoderDataCollection.TryGetValue(businessEncoderIdentifier, out EncoderData encoderData))
                return;

            double value = encoderData.Value;
            _indexPosition.SetValue(value);
        }
    }
}
