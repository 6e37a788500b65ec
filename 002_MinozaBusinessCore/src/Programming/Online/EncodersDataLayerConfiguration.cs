/*
 * Translates between business-layer encoder descriptions and the encoder configuration held by a
 * mechanical data producer. The Encoders getter loads the device configuration once into a local
 * list. The setter replaces that list and pushes the whole configuration back. On reading, the
 * device's type and pace generation become a type, direction mode and polarity, and encoders are
 * numbered from 1 in device order. On writing, encoders are sorted by that number, mapped back and
 * given the configured debounce filter index. Reset and preset calls act on the producer right
 * away, and ResetAllEncoders only covers the locally held list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using HALServiceGatewayBridge;

using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Inspection.Encoder;

using EncoderType = Minoza.Model.Inspection.Encoder.EncoderType;
using EncoderIdentifier = Minoza.BusinessCore.Mechanical.EncoderIdentifier;

namespace Minoza.BusinessCore.Programming.Online {

    public class EncodersDataLayerConfiguration {

        /// <summary>
        /// The first read fills the list from the device. If the producer or its configuration is
        /// missing, the list stays empty but is still marked initialized, so later reads do not
        /// query the device again.
        /// </summary>
        public IReadOnlyList<IDataLayerEncoder> Encoders {
            get {
                if (!_areEncodersInitialized) {
                    _encoders.AddRange(GetDataLayerEncoders());
                    _areEncodersInitialized = true;
                }
                return _encoders;
            }
            // The value is copied with ToList before it is stored, and the full configuration is
            // then sent to the device.
            set {
                SetEncodersLocal(value.ToList());
                SetDataLayerEncoders();
            }
        }

        private readonly List<IDataLayerEncoder> _encoders = new List<IDataLayerEncoder>();
        private readonly IMechanicalDataProducer _mechanicalDataProducer;
        /// <summary>
        /// On every write, each encoder receives this index; the debounce value read from the
        /// device is not kept.
        /// </summary>
        private readonly uint _defaultDebounceFilterIndex;
        private bool _areEncodersInitialized;

        public EncodersDataLayerConfiguration(IMechanicalDataProducer mechanicalDataProducer, uint debounceFilterIndex) {
            _mechanicalDataProducer = mechanicalDataProducer;
            _defaultDebounceFilterIndex = debounceFilterIndex;
        }

        /// <summary>
        /// Only encoders already in the local list are reset, so nothing is sent if Encoders has
        /// never been read or set.
        /// </summary>
        public void ResetAllEncoders() {
            foreach (IDataLayerEncoder encoder in _encoders) {
                EncoderReset encoderReset = new EncoderReset() {
                    Reset = true,
                    EncoderId = encoder.Identifier.ToUint()
                };
                _mechanicalDataProducer.SetEncoderReset(encoderReset);
            }
        }

        /// <summary>
        /// By default Reset is false, so the message presets the encoder without resetting it.
        /// </summary>
        public void PresetEncoder(EncoderIdentifier identifier, bool isReset = false) {
            EncoderReset encoderReset = new EncoderReset() {
                Reset = isReset,
                EncoderId = identifier.ToUint()
            };
            _mechanicalDataProducer.SetEncoderReset(encoderReset);
        }

        public void ActivateDigitalInputData() {
            _mechanicalDataProducer.ActivateDigitalInputData = true;
        }

        public void DeactivateDigitalInputData() {
            _mechanicalDataProducer.ActivateDigitalInputData = false;
        }

        /// <summary>
        /// This updates only the local list and marks it loaded. The device sees the change only
        /// after SetDataLayerEncoders runs.
        /// </summary>
        public void SetEncodersLocal(IReadOnlyList<IDataLayerEncoder> encoders) {
            _encoders.Clear();
            _encoders.AddRange(encoders);
            _areEncodersInitialized = true;
        }

        private IEnumerable<DataLayerEncoder> GetDataLayerEncoders() {
            // The null-conditional calls make a missing producer or configuration yield an empty
            // sequence instead of throwing.
            List<EncoderInfo> encoderInfos = _mechanicalDataProducer?.GetEncoderConfig()?.Encoders;
            if (encoderInfos == null) {
                yield break;
            }

            // Identifiers follow device order starting at 1, so the third entry gets identifier 3.
            // Writing sorts by these identifiers, which keeps each encoder in its original slot.
            uint idCount = 1;
            foreach (EncoderInfo encoderInfo in encoderInfos) {
                // Convert throws NotSupportedException for device types other than Scan and Index.
                // Because this iterator is lazy, that exception surfaces while the Encoders getter
                // enumerates it.
                DataLayerEncoder encoder = new DataLayerEncoder() {
                    Identifier = EncoderIdentifier.Create(idCount++),
                    Enabled = encoderInfo.Enabled,
                    Type = Convert(encoderInfo.Type),
                    DirectionMode = GetBusinessDirectionMode(encoderInfo),
                    Polarity = GetBusinessPolarity(encoderInfo),
                    Preset = encoderInfo.Preset,
                    ResetOnCount = encoderInfo.ResetOnCount,
                    StepCount = encoderInfo.StepCount
                };
                yield return encoder;
            }
        }


        /// <summary>
        /// The whole configuration is rebuilt from the local list and replaces the device's; with
        /// no producer, nothing is sent.
        /// </summary>
        public void SetDataLayerEncoders() {
            EncoderConfig encoderConfig = new EncoderConfig() {
                Encoders = _encoders.OrderBy(e => e.Identifier.ToUint()).Select(encoder => {
                    EncoderInfo result = new EncoderInfo() {
                        Enabled = encoder.Enabled,
                        Type = Convert(encoder.Type),
                        DebounceFilter = _defaultDebounceFilterIndex,
                        PaceGeneration = GetDataLayerPaceGeneration(encoder),
                        Preset = encoder.Preset,
                        ResetOnCount = encoder.ResetOnCount,
                        StepCount = encoder.StepCount
                    };
                    return result;
                })
                .ToList()
            };

            _mechanicalDataProducer?.SetEncoderConfig(encoderConfig);
        }

        /// <summary>
        /// Quadrature pacing with a Scan type gives UnidirectionalContinuous, and with an Index
        /// type gives UnidirectionalFixedPolarity. Every other combination is treated as
        /// Bidirectional.
        /// </summary>
        private static DirectionMode GetBusinessDirectionMode(EncoderInfo encoder) {
            if (encoder.PaceGeneration == EncoderPaceGeneration.Quadrature && encoder.Type == HALServiceGatewayBridge.EncoderType.Scan) {
                return DirectionMode.UnidirectionalContinuous;
            }
            if (encoder.PaceGeneration == EncoderPaceGeneration.Quadrature && encoder.Type == HALServiceGatewayBridge.EncoderType.Index) {
                return DirectionMode.UnidirectionalFixedPolarity;
            }
            return DirectionMode.Bidirectional;
        }

        /// <summary>
        /// Only SingleEdge pacing reads as Inverse polarity; both Direct and Quadrature read as
        /// Normal.
        /// </summary>
        private static Polarity GetBusinessPolarity(EncoderInfo info) {
            return info.PaceGeneration == EncoderPaceGeneration.SingleEdge ? Polarity.Inverse : Polarity.Normal;
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, Quadrature is chosen for either type and
        /// direction pair. This reverses GetBusinessDirectionMode; for example, a Scan/Quadrature
        /// encoder is read as Quad/UnidirectionalContinuous and written back as Quadrature.
        /// </summary>
        private static EncoderPaceGeneration GetDataLayerPaceGeneration(IDataLayerEncoder encoder) {
            if (encoder.Type == EncoderType.Quad && encoder.DirectionMode == DirectionMode.UnidirectionalContinuous || 
                encoder.Type == EncoderType.ClockDirection && encoder.DirectionMode == DirectionMode.UnidirectionalFixedPolarity) {
                return EncoderPaceGeneration.Quadrature;
            }

            // When neither pair matches, any non-Normal polarity becomes SingleEdge and Normal
            // becomes Direct, so a Bidirectional Normal encoder is written as Direct.
            return encoder.Polarity != Polarity.Normal ? EncoderPaceGeneration.SingleEdge : EncoderPaceGeneration.Direct;
        }

        private static bool EncoderInfoAreEqual(EncoderInfo info1, EncoderInfo info2) {
            return  info1.Enabled == info2.Enabled &&
                    info1.ResetOnCount == info2.ResetOnCount &&
                    info1.Preset == info2.Preset &&
                    info1.StepCount == info2.StepCount &&
                    info1.Type == info2.Type &&
                    info1.DebounceFilter == info2.DebounceFilter &&
                    info1.PaceGeneration == info2.PaceGeneration;
        }

        private static EncoderType Convert(HALServiceGatewayBridge.EncoderType type) {
            switch (type) {
                case HALServiceGatewayBridge.EncoderType.Scan: 
                    return EncoderType.Quad;

                case HALServiceGatewayBridge.EncoderType.Index:
                    return EncoderType.ClockDirection;

                default:
                    throw new NotSupportedException($"{nameof(type)}.{type}");
            }
        }

        /// <summary>
        /// Clicker and ClockDirection both map to Index, so a Clicker encoder is read back from the
        /// device as ClockDirection. Any other type throws NotSupportedException.
        /// </summary>
        private static HALServiceGatewayBridge.EncoderType Convert(EncoderType type) {
            switch (type) {
                case EncoderType.Quad:
                    return HALServiceGatewayBridge.EncoderType.Scan;

                case EncoderType.ClockDirection:
                    return HALServiceGatewayBridge.EncoderType.Index;

                case EncoderType.Clicker:
                    return HALServiceGatewayBridge.EncoderType.Index;

                default:
                    throw new NotSupportedException($"{nameof(type)}.{type}");
            }
        }
    }
}
