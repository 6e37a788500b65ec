/*
 * Keeps one MultiContextCScanDataConfiguration for the group named by the pipeline key and fills
 * in its C-scan source settings. SetDataSource reads the group's chosen C-scan data source and
 * hands it to one of three setters: amplitude gate, position gate, or thickness measures. Each
 * setter writes into the same BusinessConfiguration object, which is built once in the constructor
 * and then edited in place. Unless UseDirectToGpu is set, each setter then calls the
 * configuration-changed callback with true. SetGpuDestination and SetGroupDataId also edit that
 * object in place, and Dispose invalidates the shared GroupDataAccessor.
 */
using System;
using System.Linq;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Pipeline;
using Minoza.DataComponent;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Debug = System.Diagnostics.Debug;
using GateEventType = Minoza.Model.UltrasoundTechnology.Gate.GateEventType;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    internal sealed class MultiContextCScanDataConfigurator : IMultiContextCScanDataConfigurator, IDisposable
    {
        /// <summary>
        /// Holds the GPU given to SetGpuDestination. CreateNewConfiguration reads it, but that
        /// method runs only from the constructor, when this field is still null.
        /// </summary>
        private IGpuDestination _gpuDestination;

        private readonly PipelineConfigurationKey _configurationKey;
        private readonly BusinessPipelineConfigurator.ConfigurationChangedDelegate _onConfigurationChanged;

        /// <summary>
        /// Created once and never replaced, so every setter below changes this same instance.
        /// </summary>
        public MultiContextCScanDataConfiguration BusinessConfiguration { get; }

        public bool IsConfigurationApplied { get; set; }

        public GroupDataAccessor GroupDataAccessor { get; } = new GroupDataAccessor();

        /// <summary>
        /// When true, the setters still change BusinessConfiguration but skip the
        /// configuration-changed callback. It defaults to false.
        /// </summary>
        public bool UseDirectToGpu { get; set; }

        public MultiContextCScanDataConfigurator(PipelineConfigurationKey configurationKey, BusinessPipelineConfigurator.ConfigurationChangedDelegate onConfigurationChanged)
        {
            _configurationKey = configurationKey;
            // A null callback throws here, so construction fails before any configuration is
            // built.
            _onConfigurationChanged = onConfigurationChanged ?? throw new ArgumentNullException("onConfigurationChanged");
            BusinessConfiguration = CreateNewConfiguration();
        }

        public void Dispose()
        {
            GroupDataAccessor.Invalidate();
        }

        public void SetGpuDestination(IGpuDestination gpu)
        {
            // The GPU is written to the live configuration and also kept in the field, so both
            // hold the same destination.
            BusinessConfiguration.Gpu= gpu;
            _gpuDestination = gpu;
        }

        public void SetAmplitudeGateSource(int dataSourceIndex, GateID gateId)
        {
            // The gate is cast to ushort because that is the form the business configuration
            // takes.
            BusinessConfiguration.SetCScanAmplitudeConfiguration(dataSourceIndex, (ushort)gateId);
            
            if (!UseDirectToGpu && _onConfigurationChanged != null)
            {
                _onConfigurationChanged(true);
            }
        }
        
        public void SetPositionGateSource(int dataSourceIndex, GateID gateId, GateEventType eventType,
            UltrasoundCorrectionType correctionType,
            double minimumThicknessInMillimeters, double maximumThicknessInMillimeters)
        {
            // The model correction type is turned into the business position correction type
            // before it is stored. For example, HalfPath becomes HalfPathDistance.
            var businessUltrasoundPositionCorrectionType = GetBusinessUltrasoundPositionCorrectionType(correctionType);
            BusinessConfiguration.SetCScanTimeConfiguration(dataSourceIndex, (ushort)gateId, eventType, businessUltrasoundPositionCorrectionType, minimumThicknessInMillimeters, maximumThicknessInMillimeters);

            if (!UseDirectToGpu && _onConfigurationChanged != null)
            {
                _onConfigurationChanged(true);
            }
        }
        
        public void SetThicknessSource(int dataSourceIndex, IThicknessSource thickness, double minimumThicknessInMillimeters, double maximumThicknessInMillimeters )
        {
            var measure1 = thickness.Measure1;
            var measure2 = thickness.Measure2;
                    
            // With one measure, a time configuration is built from measure1's gate and event. With
            // two measures, a span is built that passes measure2 first and measure1 second. Both
            // paths use SoundPathTime whatever the group's correction type is.
            if (measure2 == null)
            {
                BusinessConfiguration.SetCScanTimeConfiguration(dataSourceIndex, (ushort)measure1.Gate, measure1.Event, UltrasoundPositionCorrectionType.SoundPathTime, minimumThicknessInMillimeters, maximumThicknessInMillimeters);
            }
            else
            {
                BusinessConfiguration.SetCScanSpanConfiguration(dataSourceIndex, (ushort)measure2.Gate, measure2.Event, (ushort)measure1.Gate, measure1.Event, UltrasoundPositionCorrectionType.SoundPathTime, minimumThicknessInMillimeters, maximumThicknessInMillimeters);
            }
                  
            if (!UseDirectToGpu && _onConfigurationChanged != null)
            {
                _onConfigurationChanged(true);
            }
        }
        
        /// <summary>
        /// The checks run in a fixed order. An amplitude source with a gate wins, then a position
        /// source with a gate. Anything else, including an amplitude or position source without a
        /// gate, falls through to the group's thickness source. If there is no thickness source
        /// either, nothing is set and no callback is raised.
        /// </summary>
        public void SetDataSource( IInternalGroup group, int dataSourceIndex )
        {
                var dataSource = group.CScanDataSources[dataSourceIndex].Value;
            
                if (dataSource.IsAmplitude)
                {
                    if (dataSource.Gate != null)
                    {
                        SetAmplitudeGateSource(dataSourceIndex, dataSource.Gate.Value);
                        return;
                    }
                }
                
                if (dataSource.IsPosition)
                {
                    if (dataSource.Gate != null)
                    {
                        // First throws InvalidOperationException if no internal gate has the
                        // source gate's ID. EventType.Value is then read from the gate that
                        // matches.
                        var gateEvent = group.InternalGates.First(g => g.ID == (uint)dataSource.Gate.Value).EventType.Value;
                        
                        // The correction type comes from the group's A-scan window. The thickness
                        // limits come from ThicknessSettings, while the thickness path below reads
                        // them from InternalThicknessSettings.
                        SetPositionGateSource(dataSourceIndex, dataSource.Gate.Value, gateEvent,
                            group.InternalFormationSettings.GetInternalUltrasoundFormation()
                                .InternalAScanWindow.UltrasoundCorrectionType
                                .Value,
                            group.ThicknessSettings.ThicknessMinimum.Value,
                            group.ThicknessSettings.ThicknessMaximum.Value);
                        return;
                    }
                }
                
                if (group.ThicknessSource.Value != null)
                {
                    SetThicknessSource(dataSourceIndex, group.ThicknessSource.Value, group.InternalThicknessSettings.MinimumThicknessValue.Value, group.InternalThicknessSettings.MaximumThicknessValue.Value);
                }
        }
        
        public void SetGroupDataId(int groupDataId)
        {
            // The accessor is initialised first and its id is then copied back as a uint, so the
            // accessor and the configuration agree.
            GroupDataAccessor.InitializeGroupDataId(groupDataId);
            BusinessConfiguration.GroupDataID = (uint) GroupDataAccessor.GroupDataId;
        }

        private MultiContextCScanDataConfiguration CreateNewConfiguration()
        {
            if (_gpuDestination == null && UseDirectToGpu)
            {
                throw new InvalidOperationException("Gpu has to be non null.");
            }
            
            // The configuration lists only the key's group as a source context and takes its id as
            // the group data id. It sets UseDirectToGpu to true whatever the configurator's own
            // UseDirectToGpu property holds.
            var newConfiguration = new MultiContextCScanDataConfiguration()
            {
                SourceContextGroupsIds = { _configurationKey.GroupId },
                GroupDataID = GenerateGroupDataId(),
                UseDirectToGpu = true,
                Gpu = _gpuDestination
            };
            return newConfiguration;
        }

        private uint GenerateGroupDataId()
        {
            // The group data id is simply the group id, so group 5 gets 5.
            return _configurationKey.GroupId;
        }

        private static UltrasoundPositionCorrectionType GetBusinessUltrasoundPositionCorrectionType(UltrasoundCorrectionType correctionType)
        {
            // FullPath and TrueDepth both map to SoundPathTime, and HalfPath maps to
            // HalfPathDistance. Any other value throws NotSupportedException.
            switch (correctionType)
            {
                case UltrasoundCorrectionType.FullPath:
                    return UltrasoundPositionCorrectionType.SoundPathTime;
                case UltrasoundCorrectionType.HalfPath:
                    return UltrasoundPositionCorrectionType.HalfPathDistance;
                case UltrasoundCorrectionType.TrueDepth:
                    return UltrasoundPositionCorrectionType.SoundPathTime;
                default:
                    throw new NotSupportedException(string.Format("Invalid or unsupported correction type {0}.", correctionType));
            }
        }
    }
}
