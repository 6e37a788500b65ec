/*
 * A pipeline stage that turns the raw positions of one encoder reading into a distance and writes
 * the distance back as the reading's value. For the scan or index axis, it also copies the
 * distance onto the cycle's patch position fields, then passes the cycle to the next node. The
 * constructor that is used fixes the path. With an axis and a patch converter, the stage converts
 * the raw patch position. With only an encoder converter, it converts the raw encoder position.
 * The reading is expected to be present already, as filled in by a position-value converter
 * earlier in the chain.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Data;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using Minoza.Model.Inspection;
using Minoza.BusinessCore.Mechanical;
using Minoza.DataComponent;

namespace Minoza.BusinessCore.Data.Process
{
    /// <summary>
    /// Converts encoder positions contained in a businessCycleData to
    /// real business positions using the converters given at construction.
    /// </summary>
    internal class DataComponentPositionsToBusinessPositions : DataProcessChainableNode, IDataProcess
    {
        /// <summary>
        /// Built lazily by GetDescription and cached for later calls.
        /// </summary>
        private ISerializableDescription _description;
        private readonly IReadOnlyDiscreteAxis _patchPositionToDistanceAxisConverter;
        private readonly IReadOnlyDiscreteAxis _encoderPositionToDistanceAxisConverter;
        /// <summary>
        /// Nullable because the encoder-position constructor leaves it unset, and that skips the
        /// axis-field updates.
        /// </summary>
        private readonly EncoderAxis? _axis;
        private readonly EncoderIdentifier _identifier;
        /// <summary>
        /// Chosen once in the constructor, so each cycle runs a single conversion path without
        /// checking again which converter is set.
        /// </summary>
        private readonly Action<BusinessCycleData> _conversionDelegate;

        /// <summary>
        /// Contructor of object
        /// </summary>
        /// <param name="axis">Axis</param>
        /// <param name="identifier">The encoder identifier</param>
        /// <param name="patchPositionToDistanceAxisConverter">The axis converter</param>
        public DataComponentPositionsToBusinessPositions(
            EncoderAxis axis,
            EncoderIdentifier identifier,
            IReadOnlyDiscreteAxis patchPositionToDistanceAxisConverter)
        {
            patchPositionToDistanceAxisConverter.ThrowIfNull(nameof(patchPositionToDistanceAxisConverter));

            _patchPositionToDistanceAxisConverter = patchPositionToDistanceAxisConverter;
            _axis = axis;
            _identifier = identifier;
            _conversionDelegate = ConvertUsingPatchPosition;
        }

        /// <summary>
        /// Contructor of object, using encoder steps to do the conversion.
        /// </summary>
        /// <param name="identifier">The encoder identifier</param>
        /// <param name="encoderPositionToDistanceAxisConverter">The axis converter</param>
        public DataComponentPositionsToBusinessPositions(
            EncoderIdentifier identifier,
            IReadOnlyDiscreteAxis encoderPositionToDistanceAxisConverter)
        {
            encoderPositionToDistanceAxisConverter.ThrowIfNull(nameof(encoderPositionToDistanceAxisConverter));

            _encoderPositionToDistanceAxisConverter = encoderPositionToDistanceAxisConverter;
            _identifier = identifier;
            _conversionDelegate = ConvertUsingEncoderPosition;
        }

        /// <summary>
        /// Does the job of writing to the next converter.
        /// </summary>
        public override bool WriteTo(BusinessCycleData cycleData)
        {
            // Conversion runs before forwarding so that the next node sees the distance values;
            // CallNext needs NextNode to be set.
            ApplyConversion(cycleData);
            return CallNext(cycleData);
        }

        public void ApplyConversion(BusinessCycleData cycleData)
        {
            _conversionDelegate(cycleData);
        }

        public override ISerializableDescription GetDescription()
        {
            if (_description == null)
            {
                const string categoryKey = nameof(DataComponentPositionsToBusinessPositions);

                var propertiesDictionary = new Dictionary<string, IReadOnlyCollection<string>>();

                // Only the converter set by the chosen constructor is described, so the entries
                // show which conversion path is active.
                if (_encoderPositionToDistanceAxisConverter != null)
                {
                    propertiesDictionary.Add("EncoderToDistanceAxisConverter", new[]
                    {
                        $"Unit:{_encoderPositionToDistanceAxisConverter.Unit}",
                        $"Start:{_encoderPositionToDistanceAxisConverter.Start}",
                        $"End:{_encoderPositionToDistanceAxisConverter.End}",
                        $"Resolution:{_encoderPositionToDistanceAxisConverter.Resolution}"
                    });
                }

                if (_patchPositionToDistanceAxisConverter != null)
                {
                    // The axis is listed together with the patch converter because only that
                    // constructor sets it.
                    propertiesDictionary.Add("EncoderAxis", new[]
                    {
                        $"{_axis}"
                    });
                    propertiesDictionary.Add("PositionToDistanceAxisConverter", new[]
                    {
                        $"Unit:{_patchPositionToDistanceAxisConverter.Unit}",
                        $"Start:{_patchPositionToDistanceAxisConverter.Start}",
                        $"End:{_patchPositionToDistanceAxisConverter.End}",
                        $"Resolution:{_patchPositionToDistanceAxisConverter.Resolution}"
                    });
                }

                _description = new SerializableDescription(categoryKey, propertiesDictionary);
            }
            return _description;
        }

        private void ConvertUsingPatchPosition(BusinessCycleData cycleData)
        {
            // The reading is expected to be stored under this identifier as an EncoderData; the as
            // cast yields null for any other type, and the next lines then fail.
            var encoderData = cycleData.EncoderReadings[_identifier] as EncoderData;
            // The raw patch position is truncated to int before the axis converts it to a
            // distance.
            double distance = _patchPositionToDistanceAxisConverter.ToDouble( (int)encoderData.RawPatchPosition );
            encoderData.Value = distance;

            // Only the scan axis also records the axis index count and the raw patch index; any
            // value other than Scan or Index throws.
            switch(_axis)
            {
                case EncoderAxis.Scan:
                    cycleData.PatchScanAxisPosition = distance;
                    cycleData.PatchScanAxisIndexCount = _patchPositionToDistanceAxisConverter.Count;
                    cycleData.PatchScanAxisIndex = (int)encoderData.RawPatchPosition;
                    break;

                case EncoderAxis.Index:
                    cycleData.PatchIndexAxisPosition = distance;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void ConvertUsingEncoderPosition(BusinessCycleData cycleData)
        {
            var encoderData = cycleData.EncoderReadings[_identifier] as EncoderData;
            // For example, with an EncoderPositionBufferAxis of start 100, resolution 0.5, normal
            // polarity and 2 steps per distance, steps per patch position are 0.5 * 2 = 1, so raw
            // position 4 gives 100 + 4 / 1 * 0.5 = 102.
            double distance = _encoderPositionToDistanceAxisConverter.ToDouble(encoderData.RawEncoderPosition);
            encoderData.Value = distance;

            // A reading without an axis only gets its value updated.
            if (!_axis.HasValue)
            {
                return;
            }

            switch (_axis)
            {
                case EncoderAxis.Scan:
                    cycleData.PatchScanAxisPosition = distance;
                    // On this path the scan index still comes from the raw patch position while
                    // the distance comes from the encoder position, and the index count is left
                    // unchanged.
                    cycleData.PatchScanAxisIndex = (int)encoderData.RawPatchPosition;
                    break;

                case EncoderAxis.Index:
                    cycleData.PatchIndexAxisPosition = distance;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private bool IsEncoderInsideDataArea(double encoderPosition)
        {
            bool result = encoderPosition.IsGreaterThanOrEqual(_patchPositionToDistanceAxisConverter.Start);
            result &= encoderPosition.IsSmallerThanOrEqual(_patchPositionToDistanceAxisConverter.End);

            return result;
        }
    }
}
