/*
 * Holds one SingleContextAScanConfiguration for a group. It is created in the constructor with
 * sound-path position correction and then edited in place by the setters. The source setters
 * choose how the context is picked: normal, amplitude tracking, thickness or position. Only the
 * thickness, position and envelope setters report through the callback. The correction level and
 * handler registration are refused once IsConfigurationApplied is true, and Dispose drops the
 * handlers and invalidates the accessor.
 */
using System;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    internal sealed class SingleContextAScanConfigurator : ISingleContextAScanConfigurator, IDisposable
    {
        private readonly PipelineConfigurationKey _configurationKey;
        private readonly BusinessPipelineConfigurator.ConfigurationChangedDelegate _onConfigurationChanged;

        public BusinessCycleDataHandler CombinedDataHandler { get; private set; }

        public SingleContextAScanConfiguration BusinessConfiguration { get; }

        public bool IsConfigurationApplied { get; set; }

        public GroupDataAccessor GroupDataAccessor { get; } = new GroupDataAccessor();

        /// <summary>
        /// The business A-scan configuration has no synchronization setting; the choice is kept here.
        /// </summary>
        public AScanSynchronizationType AScanSynchronization { get; private set; }

        public SingleContextAScanConfigurator(PipelineConfigurationKey configurationKey, BusinessPipelineConfigurator.ConfigurationChangedDelegate onConfigurationChanged)
        {
            _configurationKey = configurationKey;
            _onConfigurationChanged = onConfigurationChanged ?? throw new ArgumentNullException("onConfigurationChanged");
            // The starting correction level is SoundPath, and the group data id starts equal to
            // the group id.
            BusinessConfiguration = CreateNewConfiguration(UltrasoundPositionCorrectionLevel.SoundPath);
        }

        public void SetPositionCorrectionLevel(UltrasoundPositionCorrectionLevel correctionLevel)
        {
            if (IsConfigurationApplied)
            {
                throw new InvalidOperationException("Cannot set an initialization parameter on an already applied configuration.");
            }

            // Setting the level it already has returns early and changes nothing.
            if (BusinessConfiguration.PositionCorrectionLevel == correctionLevel)
            {
                return;
            }

            BusinessConfiguration.PositionCorrectionLevel = correctionLevel;
        }

        public void SetAScanSynchronization(AScanSynchronizationType aScanSynchronization)
        {
            // Only the property changes here. BusinessConfiguration is untouched and no callback
            // is raised.
            AScanSynchronization = aScanSynchronization;
        }

        public void SetEnvelopeEnabled(bool isEnvelopeEnabled)
        {
            BusinessConfiguration.IsEnvelopeEnabled = isEnvelopeEnabled;
            // An envelope change is reported through the callback with true.
            _onConfigurationChanged(true);
        }

        public void ClearEnvelope()
        {
            BusinessConfiguration.ClearEnvelope();
        }

        public void SetContextSourceNormal(uint contextId)
        {
            // Unlike the thickness and position setters, this and the amplitude setter do not call
            // the callback.
            BusinessConfiguration.Source.Context.SetNormalSource((ushort)contextId);
        }

        public void SetAmplitudeContextTracking(GateID gateId, SourceContextConfiguration.SourceCondition condition)
        {
            BusinessConfiguration.Source.Context.SetAmplitudeSource((ushort)gateId, condition);
        }

        public void SetThicknessSource(GateID secondGateId, GateEventType secondGateEventType,
            GateID firstGateId, GateEventType firstGateEventType,
            SourceContextConfiguration.SourceCondition condition)
        {
            BusinessConfiguration.Source.Context.SetThicknessSource((ushort)secondGateId, secondGateEventType, (ushort)firstGateId, firstGateEventType, condition);
            _onConfigurationChanged(true);
        }

        public void SetPositionSource(GateID gateId, GateEventType gateEventType, SourceContextConfiguration.SourceCondition condition)
        {
            BusinessConfiguration.Source.Context.SetPositionSource((ushort)gateId, gateEventType, condition);
            _onConfigurationChanged(true);
        }
        
        /// <summary>
        /// The context id is applied only while the source type is Normal. After SetPositionSource,
        /// for example, the call is ignored.
        /// </summary>
        public void SetContextSource(uint contextId)
        {
            var context = BusinessConfiguration.Source.Context;
            if (context.Type == SourceContextConfiguration.SourceType.Normal)
            {
                context.SetNormalSource((ushort)contextId);
            }
        }
        
        public IGroupDataAccessor RegisterCycleDataHandler(BusinessCycleDataHandler dataHandler)
        {
            if (IsConfigurationApplied)
            {
                throw new InvalidOperationException("Cannot register a data handler on an already applied configuration.");
            }

            // A null handler throws before anything is combined. Otherwise it joins the existing
            // handlers.
            CombinedDataHandler += dataHandler ?? throw new ArgumentNullException(nameof(dataHandler));
            return GroupDataAccessor;
        }

        public void SetGroupDataId(int groupDataId)
        {
            GroupDataAccessor.InitializeGroupDataId(groupDataId);
            // The accessor is initialised first and its id is then copied into the configuration,
            // so both agree.
            BusinessConfiguration.GroupDataID = GroupDataAccessor.GroupDataId;
        }

        public void Dispose()
        {
            CombinedDataHandler = null;
            GroupDataAccessor.Invalidate();
        }

        private SingleContextAScanConfiguration CreateNewConfiguration(UltrasoundPositionCorrectionLevel positionCorrectionLevel)
        {
            // Source.ContextGroupIndex is set to the key's group id.
            SingleContextAScanConfiguration newConfiguration = new SingleContextAScanConfiguration(positionCorrectionLevel)
            {
                Source = { ContextGroupIndex = _configurationKey.GroupId },
                GroupDataID = GenerateGroupDataId()
            };
            return newConfiguration;
        }

        private int GenerateGroupDataId()
        {
            // Here the id is the bare group id, so group 5 gives 5, unlike the 1005 or 2005 the
            // envelope configurator produces.
            return (int)_configurationKey.GroupId;
        }
    }
}
