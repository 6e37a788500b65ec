/*
 * Builds a MultiContextCScanEnvelopeConfiguration for one group from settings kept in fields:
 * source gate, context ids, data type, echo type, gate event type and A-scan synchronization.
 * Every setter stores its value and then rebuilds BusinessConfiguration from all the fields
 * through CreateNewConfiguration, so the object is replaced on each call. Because of that rebuild,
 * a group data id set earlier by SetGroupDataId is overwritten by the generated one.
 * SetSourceGate, SetContexts and RegisterCycleDataHandler are refused once IsConfigurationApplied
 * is true. SetDataType also resets the accessor's id and reports the change through the callback,
 * and Dispose drops the handlers and invalidates the accessor.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    internal sealed class MultiContextCScanEnvelopeConfigurator : IMultiContextCScanEnvelopeConfigurator, IDisposable
    {
        /// <summary>
        /// Holds a copy of the ids given to SetContexts and is empty until then. It is passed to
        /// every factory call.
        /// </summary>
        private readonly List<uint> _contextIds = new List<uint>();

        private readonly PipelineConfigurationKey _configurationKey;
        private readonly BusinessPipelineConfigurator.ConfigurationChangedDelegate _onConfigurationChanged;

        private DataType _dataType;
        /// <summary>
        /// Null unless SetDataType received one. SetDataType allows a value only for Position and
        /// requires one there.
        /// </summary>
        private EchoType? _echoType;
        private GateID _sourceGateId;
        private AScanSynchronizationType _aScanSynchronization;
        private GateEventType? _gateEventType;

        /// <summary>
        /// Handlers are combined into this multicast delegate and cleared by Dispose.
        /// </summary>
        public BusinessCycleDataHandler CombinedDataHandler { get; private set; }

        public MultiContextCScanEnvelopeConfiguration BusinessConfiguration { get; private set; }

        public bool IsConfigurationApplied { get; set; }

        public GroupDataAccessor GroupDataAccessor { get; } = new GroupDataAccessor();

        public MultiContextCScanEnvelopeConfigurator(PipelineConfigurationKey configurationKey, BusinessPipelineConfigurator.ConfigurationChangedDelegate onConfigurationChanged)
        {
            _configurationKey = configurationKey;
            _onConfigurationChanged = onConfigurationChanged ?? throw new ArgumentNullException("onConfigurationChanged");
            BusinessConfiguration = CreateNewConfiguration();
            // This is set after CreateNewConfiguration runs, so the configuration built here has a
            // null event type. Crossing takes effect only at the next rebuild.
            _gateEventType = GateEventType.Crossing;
        }

        public void SetSourceGate(GateID gateId)
        {
            if (IsConfigurationApplied)
            {
                throw new InvalidOperationException("Cannot set an initialization parameter on an already applied configuration.");
            }

            // Asking for the gate the current configuration already uses is a no-op, so no rebuild
            // happens.
            if (BusinessConfiguration.GateId == (ushort)gateId)
            {
                return;
            }

            _sourceGateId = gateId;
            BusinessConfiguration = CreateNewConfiguration();
        }

        public void SetContexts(IEnumerable<uint> contextIds)
        {
            if (IsConfigurationApplied)
            {
                throw new InvalidOperationException("Cannot set an initialization parameter on an already applied configuration.");
            }

            _contextIds.Clear();
            // Clear runs before AddRange, so a null argument leaves the list empty when AddRange
            // throws.
            _contextIds.AddRange(contextIds);
            BusinessConfiguration = CreateNewConfiguration();
        }

        public void SetDataType(DataType dataType, EchoType? echoType = null)
        {
            // Amplitude must not carry an echo type and Position must carry one. This is what lets
            // CreateNewConfiguration read _echoType.Value safely on the Position path.
            if (dataType == DataType.Amplitude && echoType.HasValue)
            {
                throw new ArgumentException("Cannot set echo type for amplitude.", nameof(echoType));
            }

            if (dataType == DataType.Position && !echoType.HasValue)
            {
                throw new ArgumentException("Echo type is needed for position.", nameof(echoType));
            }

            _dataType = dataType;
            _echoType = echoType;
            BusinessConfiguration = CreateNewConfiguration();
            // The freshly generated id is pushed into the accessor so the accessor matches the new
            // configuration. For example, Position on group 8 gives 2008.
            SetGroupDataId(BusinessConfiguration.GroupDataID);
            // Of the setters, only SetDataType reports through the callback.
            _onConfigurationChanged(true);
        }

        /// <summary>
        /// Unlike SetSourceGate, this has no IsConfigurationApplied check, so it rebuilds even
        /// after the configuration is applied.
        /// </summary>
        public void SetGateEventType(GateEventType? gateEventType)
        {
            _gateEventType = gateEventType;
            BusinessConfiguration = CreateNewConfiguration();
        }

        public void SetAScanSynchronization(AScanSynchronizationType aScanSynchronization)
        {
            _aScanSynchronization = aScanSynchronization;
            BusinessConfiguration = CreateNewConfiguration();
        }

        public void ClearEnvelope()
        {
            BusinessConfiguration.ClearEnvelope();
        }

        public IGroupDataAccessor RegisterCycleDataHandler(BusinessCycleDataHandler dataHandler)
        {
            if (IsConfigurationApplied)
            {
                throw new InvalidOperationException("Cannot register a data handler on an already applied configuration.");
            }

            // A null handler throws before anything is combined. Otherwise it is appended to the
            // handlers already registered.
            CombinedDataHandler += dataHandler ?? throw new ArgumentNullException(nameof(dataHandler));
            return GroupDataAccessor;
        }

        public void SetGroupDataId(int groupDataId)
        {
            GroupDataAccessor.InitializeGroupDataId(groupDataId);
            BusinessConfiguration.GroupDataID = GroupDataAccessor.GroupDataId;
        }

        public void Dispose()
        {
            CombinedDataHandler = null;
            GroupDataAccessor.Invalidate();
        }

        private MultiContextCScanEnvelopeConfiguration CreateNewConfiguration()
        {
            // Only GateICrossing turns on the RF A-scan flag; every other synchronization leaves
            // it false.
            var useRfAscan = _aScanSynchronization == AScanSynchronizationType.GateICrossing;

            MultiContextCScanEnvelopeConfiguration newConfiguration;
            switch (_dataType)
            {
                case DataType.Amplitude:
                    newConfiguration = MultiContextCScanEnvelopeConfiguration.Factory.CreateForAmplitude(new List<uint>
                    {
                        _configurationKey.GroupId
                    }, _contextIds, (ushort)_sourceGateId, useRfAscan);
                    break;

                case DataType.Position:
                    {
                        // Depth selects the true-depth factory and Radius the half-path one. Both
                        // receive _gateEventType, which the amplitude factory does not take.
                        switch (_echoType.Value)
                        {
                            case EchoType.Depth:
                                newConfiguration = MultiContextCScanEnvelopeConfiguration.Factory.CreateForTrueDepthDistance(
                                    new List<uint>
                                    {
                                        _configurationKey.GroupId
                                    }, _contextIds, (ushort)_sourceGateId, useRfAscan, _gateEventType);
                                break;

                            case EchoType.Radius:
                                newConfiguration = MultiContextCScanEnvelopeConfiguration.Factory.CreateForHalfPathDistance(new List<uint>
                                {
                                    _configurationKey.GroupId
                                }, _contextIds, (ushort)_sourceGateId, useRfAscan, _gateEventType);
                                break;

                            default:
                                throw new NotSupportedException(string.Format("Invalid or unsupported echo type {0}.", _echoType));
                        }
                    }
                    break;

                default:
                    throw new NotSupportedException(string.Format("Invalid or unsupported data type {0}.", _dataType));
            }
            // The factory's group data id is replaced by one that encodes the data type.
            newConfiguration.GroupDataID = GenerateGroupDataId();
            return newConfiguration;
        }

        private int GenerateGroupDataId()
        {
            // This is an addition, so for example group 5 gives 5 + 1000 = 1005 and group 8 gives
            // 8 + 1000 = 1008.
            var typeMask = _dataType == DataType.Amplitude ? 1000 : 2000;
            // Any non-amplitude type uses 2000, so Position on group 5 gives 2005. The uint group
            // id is cast to int before the addition.
            return (int)_configurationKey.GroupId + typeMask;
        }
    }
}
