/*
 * Assembles the business state machine. Each Add*State call registers one state on the library
 * builder together with an entering rule, and for some states a leaving rule. Build then adds an
 * Init start state and the transitions, and wraps the result in BusinessStateMachine. The rules
 * are closures over the business core and three shared accessors. Leaving Acquisition or
 * Calibration saves a snapshot of the current setup, entering Calibration sets a changed flag, and
 * entering Acquisition uses both to choose between a full data programming transfer and a lighter
 * swap. Most rules stop the pipeline, change device 0's data programming, install a new pipeline
 * factory and then notify the core; every Add*State call must come before Build.
 */
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Pipeline;
using PipelineStatus = Minoza.BusinessCore.Pipeline.PipelineStatus;
using PipelineEventHandler = Minoza.BusinessCore.Pipeline.PipelineEventHandler;
using Minoza.BusinessCore.Pipeline.Factory;
using Minoza.BusinessCore.Pipeline.Factory.MXU.Analysis;
using Minoza.BusinessCore.Setup;
using Minoza.DataComponent;
using Minoza.Diagnostics;
using Minoza.Model;
using Minoza.Diagnostics.Model;
using StateMachine;
using StateMachine.EventArguments;
using System;
using System.Diagnostics;
using System.Linq;

namespace Minoza.BusinessCore.FiniteStateMachine
{
    /// <summary>
    /// Builds the business state machine with its states and transitions.
    /// </summary>
    /// <remarks>
    /// Thread Safety: This class is not Thread Safe.
    /// </remarks>
    public sealed class StateMachineBuilder : IDisposable
    {
        /// <summary>
        /// Every rule reads and replaces the configuration of device 0 through Devices.Items[0] and
        /// InternalDevices[0], so that device has to exist.
        /// </summary>
        private readonly BusinessCore _businessCore;

        /// <summary>
        /// Setup snapshot taken when Acquisition is left; it is compared and then cleared on the
        /// next entry into Acquisition.
        /// </summary>
        private readonly IValueAccessor<BusinessSetup> _acquisitionBackupAccessor;
        /// <summary>
        /// Setup snapshot taken when Calibration is left; it is compared and cleared in the same
        /// way as the Acquisition snapshot.
        /// </summary>
        private readonly IValueAccessor<BusinessSetup> _calibrationBackupAccessor;
        /// <summary>
        /// Set to true on entering Calibration and to false on leaving Acquisition; while it is
        /// true, entering Acquisition always does a full transfer.
        /// </summary>
        private readonly IValueAccessor<bool> _acquisitionConfigurationChangedDuringSetup;
        private readonly StateMachine.StateMachineBuilder _theBuilder;
        /// <summary>
        /// Only AddAcquisitionState sets this, so if that state is never added Build passes null
        /// and error notifications are skipped.
        /// </summary>
        private Action<string> _configurationErrorHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="StateMachineBuilder"/> class.
        /// </summary>
        /// <param name="businessCore">The business core instance.</param>
        public StateMachineBuilder(BusinessCore businessCore)
        {
            _theBuilder = new StateMachine.StateMachineBuilder();

            _acquisitionBackupAccessor = new LocalValueAccessor<BusinessSetup>();
            _calibrationBackupAccessor = new LocalValueAccessor<BusinessSetup>();
            _acquisitionConfigurationChangedDuringSetup = new LocalValueAccessor<bool>(false); 

            _businessCore = businessCore;
        }

        /// <summary>
        /// Builds the business state machine.
        /// </summary>
        /// <returns>The IBusinessStateMachine instance.</returns>
        /// <exception cref="System.InvalidOperationException">You must add at least one state</exception>
        public IBusinessStateMachine Build()
        {
            // The list is copied before Init is added, so Init gets a transition to each added
            // state but none to itself.
            var stateNameList = _theBuilder.CurrentStatesList.ToList();

            if (stateNameList.Count == 0)
            {
                throw new InvalidOperationException("You must add at least one state");
            }

            _theBuilder.AddState("Init");
            // Init is the start state and can reach every added state directly; this is how the
            // first GoTo call leaves it.
            stateNameList.ForEach(stateName => _theBuilder.AddTransitionRule("Init", stateName));

            AddTransitionRules();

            var stateMachine = _theBuilder.BuildResults("BusinessStateMachine", "Init");
            return new BusinessStateMachine(_businessCore, stateMachine, _configurationErrorHandler);
        }

        /// <summary>
        /// Adds the acquisition state.
        /// </summary>
        /// <param name="dataComponent">The data component instance.</param>
        /// <param name="acquisitionUnit">The acquisition unit component.</param>
        /// <param name="acquisitionConfig">The acquisition configuration component.</param>
        /// <param name="configParams">The configuration parameters.</param>
        /// <param name="configurationErrorHandler">The configuration error handler.</param>
        /// <param name="pipelineErrorHandler">The pipeline error handler.</param>
        /// <param name="isDeviceEmulated">true if the device is emulated.</param>
        /// <param name="shouldManipulatePipeline">A method that allows to determine if the pipeline must be affected. i.e. Started/Stopped.</param>
        /// <returns>StateMachineBuilder instance.</returns>
        public StateMachineBuilder AddAcquisitionState(IDataComponent dataComponent,
                IAcquisitionUnit acquisitionUnit,
                DataComponent.IAcquisitionConfiguration acquisitionConfig,
                ConfigurationParameter configParams,
                Action<string> configurationErrorHandler,
                Action<string> pipelineErrorHandler,
                bool isDeviceEmulated = false,
                Func<bool> shouldManipulatePipeline = null)
        {
            if (shouldManipulatePipeline == null)
            {
                // With no predicate, the rules always stop and rebuild the pipeline.
                shouldManipulatePipeline = () => true;
            }

            _configurationErrorHandler = configurationErrorHandler;
            // One handler is made per state and reused by that state's entering and leaving rules,
            // so the removal in StopPipeline matches the instance that StartPipeline attached.
            var pipelineStatusHandler = CreatePipelineEventHandler(pipelineErrorHandler);
            string stateName = Model.State.Acquisition.ToString();
            _theBuilder.AddState(stateName);
            // The entering and leaving rules share the accessors created in the constructor, so
            // state saved on leaving one state is seen on entering another.
            _theBuilder.AddEnteringStateRule(
                stateName,
                EnteringAcquisitionStateRule(shouldManipulatePipeline, pipelineStatusHandler, configParams, dataComponent, acquisitionUnit, acquisitionConfig, isDeviceEmulated, _businessCore, _acquisitionBackupAccessor, _calibrationBackupAccessor, _acquisitionConfigurationChangedDuringSetup));

            _theBuilder.AddLeavingStateRule(
                stateName,
                LeavingAcquisitionStateRule(shouldManipulatePipeline, _businessCore, pipelineStatusHandler, _acquisitionBackupAccessor, _acquisitionConfigurationChangedDuringSetup));

            return this;
        }

        /// <summary>
        /// Adds the analysis state.
        /// </summary>
        /// <param name="dataComponent">The data component.</param>
        /// <param name="acquisitionConfig">The acquisition configuration.</param>
        /// <param name="configParams">The configuration parameter.</param>
        /// <param name="dataStream">The data stream.</param>
        /// <param name="pipelineErrorHandler">The pipeline error handler.</param>
        /// <returns>StateMachineBuilder instance.</returns>
        public StateMachineBuilder AddAnalysisState(IDataComponent dataComponent, DataComponent.IAcquisitionConfiguration acquisitionConfig, ConfigurationParameter configParams, DataStream dataStream, Action<string> pipelineErrorHandler)
        {
            // Checked when the state is registered, so a null stream fails here instead of on
            // entry.
            dataStream.ThrowIfNull(nameof(dataStream));

            // Captured once here; the entering rule gives it to the pipeline factory and the
            // leaving rule resets it.
            DataFileArea dataFileArea = _businessCore.DataArea;
            var pipelineStatusHandler = CreatePipelineEventHandler(pipelineErrorHandler);
            string stateName = Model.State.Analysis.ToString();
            _theBuilder.AddState(stateName);

            _theBuilder.AddEnteringStateRule(
                stateName,
                EnteringAnalysisStateRule(_businessCore, pipelineStatusHandler, dataStream, configParams, acquisitionConfig, dataComponent, dataFileArea));

            _theBuilder.AddLeavingStateRule(
                stateName,
                LeavingAnalysisStateRule(dataFileArea));

            return this;
        }

        /// <summary>
        /// Adds the calibration state.
        /// </summary>
        /// <param name="dataComponent">The data component instance.</param>
        /// <param name="acquisitionUnit">The acquisition unit component.</param>
        /// <param name="acquisitionConfig">The acquisition configuration component.</param>
        /// <param name="configParams">The configuration parameters.</param>
        /// <param name="pipelineErrorHandler">The pipeline error handler.</param>
        /// <param name="shouldManipulatePipeline">A method that allows to determine if the pipeline must be affected. i.e. Started/Stopped.</param>
        /// <returns>StateMachineBuilder instance.</returns>
        public StateMachineBuilder AddCalibrationState(IDataComponent dataComponent,
                IAcquisitionUnit acquisitionUnit,
                DataComponent.IAcquisitionConfiguration acquisitionConfig,
                ConfigurationParameter configParams,
                Action<string> pipelineErrorHandler,
                Func<bool> shouldManipulatePipeline = null)
        {
            if (shouldManipulatePipeline == null)
            {
                shouldManipulatePipeline = () => true;
            }

            var pipelineStatusHandler = CreatePipelineEventHandler(pipelineErrorHandler);
            string stateName = Model.State.Calibration.ToString();
            _theBuilder.AddState(stateName);
            _theBuilder.AddEnteringStateRule(
                stateName,
                EnteringCalibrationStateRule(shouldManipulatePipeline, _businessCore, dataComponent, pipelineStatusHandler, acquisitionConfig, acquisitionUnit, configParams, _acquisitionConfigurationChangedDuringSetup));

            _theBuilder.AddLeavingStateRule(
                stateName,
                LeavingCalibrationStateRule(shouldManipulatePipeline, _businessCore, pipelineStatusHandler, _calibrationBackupAccessor));

            return this;
        }

        /// <summary>
        /// Adds the setup state.
        /// </summary>
        /// <param name="configParams">The configuration parameters.</param>
        /// <returns>StateMachineBuilder instance.</returns>
        public StateMachineBuilder AddSetupState(ConfigurationParameter configParams)
        {
            string stateName = Model.State.Setup.ToString();
            _theBuilder.AddState(stateName);
            // Setup has no leaving rule and never touches the pipeline; on entry it only transfers
            // the data programming.
            _theBuilder.AddEnteringStateRule(stateName, EnteringSetupStateRule(_businessCore, configParams));

            return this;
        }

        /// <summary>
        /// Decides whether the current setup differs from a saved snapshot, ignoring EncodingSetup.
        /// It sets EncodingSetup to null in place on the freshly extracted setup and on both stored
        /// snapshots, so the snapshots lose that part for good. It returns true if the Acquisition
        /// snapshot exists and differs, otherwise true if the Calibration snapshot exists and
        /// differs, and false when neither snapshot exists. When device 0 has no groups the current
        /// setup is null, so any snapshot counts as different.
        /// </summary>
        public static bool MustTransferDataProgramming(IBusinessCore businessCore, 
            IValueAccessor<BusinessSetup> acquisitionBackupAccessor,
            IValueAccessor<BusinessSetup> calibrationBackupAccessor)
        {
            var businessSetup = ExtractBusinessSetup(businessCore);
            if (businessSetup != null)
            {
                businessSetup.EncodingSetup = null;
            }

            if (acquisitionBackupAccessor.Value != null)
            {
                acquisitionBackupAccessor.Value.EncodingSetup = null;
            }

            if (calibrationBackupAccessor.Value != null)
            {
                calibrationBackupAccessor.Value.EncodingSetup = null;
            }

            if (acquisitionBackupAccessor.Value != null && !Object.Equals(businessSetup, acquisitionBackupAccessor.Value))
            {

                return true;
            }

            return calibrationBackupAccessor.Value != null && !Object.Equals(businessSetup, calibrationBackupAccessor.Value);
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Disposes only the library builder; the business core is not disposed here.
            _theBuilder?.Dispose();
        }

        #endregion IDisposable Members

        /// <summary>
        /// Each transition is added only when both of its states were registered. The flag named
        /// isCalibrationStateEnabled holds whether Setup was registered, and isSetupStateEnabled
        /// holds whether Calibration was; each is paired below with the transitions of the state it
        /// actually checks. As a result, Analysis connects only to Acquisition, in both directions,
        /// while Acquisition, Calibration and Setup connect to each other in both directions.
        /// </summary>
        private void AddTransitionRules()
        {
            bool isAcquisitionStateEnabled = _theBuilder.CurrentStatesList.Contains(Model.State.Acquisition.ToString());
            bool isAnalysisStateEnabled = _theBuilder.CurrentStatesList.Contains(Model.State.Analysis.ToString());
            bool isCalibrationStateEnabled = _theBuilder.CurrentStatesList.Contains(Model.State.Setup.ToString());
            bool isSetupStateEnabled = _theBuilder.CurrentStatesList.Contains(Model.State.Calibration.ToString());

            if (isAcquisitionStateEnabled)
            {
                if (isAnalysisStateEnabled)
                {
                    _theBuilder.AddTransitionRule(Model.State.Acquisition.ToString(), Model.State.Analysis.ToString());
                }

                if (isSetupStateEnabled)
                {
                    _theBuilder.AddTransitionRule(Model.State.Acquisition.ToString(), Model.State.Calibration.ToString());
                }

                if (isCalibrationStateEnabled)
                {
                    _theBuilder.AddTransitionRule(Model.State.Acquisition.ToString(), Model.State.Setup.ToString());
                }
            }

            if (isAnalysisStateEnabled && isAcquisitionStateEnabled)
            {
                _theBuilder.AddTransitionRule(Model.State.Analysis.ToString(), Model.State.Acquisition.ToString());
            }

            if (isSetupStateEnabled)
            {
                if (isAcquisitionStateEnabled)
                {
                    _theBuilder.AddTransitionRule(Model.State.Calibration.ToString(), Model.State.Acquisition.ToString());
                }

                if (isCalibrationStateEnabled)
                {
                    _theBuilder.AddTransitionRule(Model.State.Calibration.ToString(), Model.State.Setup.ToString());
                }
            }

            if (isCalibrationStateEnabled)
            {
                if (isAcquisitionStateEnabled)
                {
                    _theBuilder.AddTransitionRule(Model.State.Setup.ToString(), Model.State.Acquisition.ToString());
                }

                if (isSetupStateEnabled)
                {
                    _theBuilder.AddTransitionRule(Model.State.Setup.ToString(), Model.State.Calibration.ToString());
                }
            }
        }

        private static PipelineEventHandler CreatePipelineEventHandler(Action<string> pipelineErrorHandler)
        {
            // Reacts only when the status is Error and passes the pipeline's last error text to
            // the handler; other status changes are ignored.
            return dataPipeline =>
            {
                if (dataPipeline.Status == Minoza.BusinessCore.Pipeline.PipelineStatus.Error)
                {
                    pipelineErrorHandler?.Invoke(dataPipeline.LastError);
                }
            };
        }

        private static void StopPipeline(BusinessCore businessCore, PipelineEventHandler statusChangeHandler)
        {
            var dataPipeline = businessCore.DataPipeline;

            // The pipeline is deactivated, then reset with this method's name as the argument,
            // then its status handler is detached. After that, pipeline errors no longer reach the
            // error callback.
            dataPipeline.Deactivate();

            dataPipeline.ResetPipe( $"{nameof(StopPipeline)}");

            if (statusChangeHandler != null)
            {
                dataPipeline.StatusChanged -= statusChangeHandler;
            }
        }

        private static void StartPipeline(BusinessCore businessCore, IPipelineAbstractFactory pipelineFactory, PipelineEventHandler statusChangeHandler)
        {
            businessCore.PipelineFactory = pipelineFactory;
            var dataPipeline = businessCore.DataPipeline;

            // Removing the handler before adding it keeps a single subscription even if it is
            // still attached. This method only installs the factory and attaches the handler; it
            // makes no start call.
            dataPipeline.StatusChanged -= statusChangeHandler;
            dataPipeline.StatusChanged += statusChangeHandler;
        }

        private static EnteringHandler EnteringAcquisitionStateRule(
            Func<bool> shouldManipulatePipeline,
            PipelineEventHandler pipelineStatusHandler,
            ConfigurationParameter configParams,
            IDataComponent dataComponent,
            IAcquisitionUnit acquisitionUnit,
            DataComponent.IAcquisitionConfiguration acquisitionConfig,
            bool isDeviceEmulated,
            BusinessCore businessCore,
            IValueAccessor<BusinessSetup> acquisitionBackupAccessor,
            IValueAccessor<BusinessSetup> calibrationBackupAccessor,
            IValueAccessor<bool> acquisitionConfigurationChangedDuringSetup)
        {
            return (EnteringEventArg arg) =>
            {
                // Acquisition needs at least one context group on device 0; with none, the
                // transition throws before anything is stopped or changed.
                if (businessCore.Devices.Items[0].ContextGroups.Count < 1)
                {
                    throw new NotSupportedException("Going into acquisition with 0 group is not supported.");
                }

                // Evaluated once, so stopping and restarting follow the same answer even if the
                // predicate would change during the transition.
                var mustPipelineRestartAfterTransition = shouldManipulatePipeline();
                if (mustPipelineRestartAfterTransition)
                {
                    StopPipeline(businessCore, pipelineStatusHandler);
                }

                ConfigureDataProgrammingForAcquisition(configParams, businessCore, acquisitionBackupAccessor, calibrationBackupAccessor, acquisitionConfigurationChangedDuringSetup, Model.State.Acquisition);

                // The snapshots have been used by the comparison above and are cleared, so the
                // next entry compares only against snapshots taken after this one.
                acquisitionBackupAccessor.Value = null;
                calibrationBackupAccessor.Value = null;

                if(mustPipelineRestartAfterTransition)
                {
                    // A fresh factory is created on each entry and given the core's current raw
                    // cycle file.
                    var pipelineFactory = AcquisitionPipelineHelper.CreatePipelineFactory(businessCore, dataComponent, acquisitionUnit, acquisitionConfig, isDeviceEmulated);
                    // resetting raw cycle data file on pipeline factory creation, as a calibration transition could migth have backup firm raw in memory
                    // raw are freed just before pipeline instanciation on normal configure acquisition
                    pipelineFactory.RawCycleFile = businessCore.RawCycleFile;
                    StartPipeline(businessCore, pipelineFactory, pipelineStatusHandler);
                }
                
                // The core is notified only after the programming and the pipeline factory are in
                // place.
                businessCore.OnStateChanged(Model.State.Acquisition);
            };
        }

        private static void ConfigureDataProgrammingForAcquisition(ConfigurationParameter configParams, BusinessCore businessCore,
            IValueAccessor<BusinessSetup> acquisitionBackupAccessor, IValueAccessor<BusinessSetup> calibrationBackupAccessor, IValueAccessor<bool> acquisitionConfigurationChangedDuringSetup, Model.State targetState)
        {
            // A full transfer happens when Calibration was entered since Acquisition was last
            // left, or when a snapshot differs. Example: Acquisition to Setup to Acquisition with
            // no setup change. Leaving Acquisition clears the flag and saves a snapshot, Setup
            // does not set the flag, and the snapshot equals the current setup, so the else branch
            // runs.
            if (acquisitionConfigurationChangedDuringSetup.Value || MustTransferDataProgramming(businessCore, acquisitionBackupAccessor, calibrationBackupAccessor))
            {
                TransferDataProgramming(businessCore, configParams, targetState);
            }
            else
            {
                // we need to transfer paceSourceType to the ini-file as it cames during setup but not copied into ini file
                configParams.DataProgramming.Configuration.PaceSourceType = businessCore.InternalDevices[0].GroupConfigurationParameter.DataProgramming.Configuration.PaceSourceType;
                // we need to keep compatibility with potentially paused pipeline over the new active ini-file
                configParams.DataProgramming.Configuration.FastCopyEncoders(businessCore.InternalDevices[0].GroupConfigurationParameter.DataProgramming.Configuration);
                // Only copies values into device 0's configuration; unlike
                // TransferDataProgramming, it neither runs the updater nor calls
                // OnDataProgrammingChanged.
                SwapDataProgramming(businessCore, configParams);
                // Data is kept while the pipeline is paused; otherwise it is cleared after the
                // swap.
                if (!businessCore.DataPipeline.IsPaused)
                {
                    businessCore.DataPipeline.ClearData();
                }
            }
        }

        /// <summary>
        /// Swap the data programming without pipeline clearing that provoques instantaneous stop/start on gates.
        /// </summary>
        private static void SwapDataProgramming(BusinessCore businessCore, ConfigurationParameter configParams)
        {
            // Copies into device 0's existing configuration object; the device keeps the same
            // object.
            businessCore.InternalDevices[0].GroupConfigurationParameter.CopyFrom(configParams);
        }

        private static LeavingHandler LeavingAcquisitionStateRule(
             Func<bool> shouldManipulatePipeline,
             BusinessCore businessCore,
             PipelineEventHandler pipelineStatusHandler,
             IValueAccessor<BusinessSetup> acquisitionBackupAccessor,
             IValueAccessor<bool> acquisitionConfigurationChangedDuringSetup)
        {
            return (LeavingEventArg arg) =>
            {
                if (shouldManipulatePipeline())
                {
                    StopPipeline(businessCore, pipelineStatusHandler);
                }

                // Taken after any pipeline stop and compared on the next entry into Acquisition;
                // it is null if device 0 has no groups.
                acquisitionBackupAccessor.Value = ExtractBusinessSetup(businessCore);
                // Cleared here, so only an entry into Calibration after this point forces a full
                // transfer.
                acquisitionConfigurationChangedDuringSetup.Value = false;
            };
        }

        private EnteringHandler EnteringAnalysisStateRule(BusinessCore businessCore, 
            PipelineEventHandler pipelineStatusHandler,
            DataStream dataStream,
            ConfigurationParameter configParams,
            DataComponent.IAcquisitionConfiguration acquisitionConfig,
            IDataComponent dataComponent,
            DataFileArea dataFileArea)
        {
            return arg =>
            {
                // Analysis always stops the pipeline, with no predicate to consult, and always
                // transfers its own configuration.
                StopPipeline(businessCore, pipelineStatusHandler);
                TransferDataProgramming(businessCore, configParams, Model.State.Analysis);

                // Beam angles and gate synchronization sources for offline contexts are set from
                // the analysis configuration after the transfer.
                businessCore.InternalDevices[0].SetOfflineContextsBeamAngles(configParams);
                businessCore.InternalDevices[0].SetOfflineGateSynchronizationSources(configParams);

                if (dataStream != null)
                {
                    // initialize pipeline factory
                    var pipelineFactory = AnalysisPipelineHelper.CreatePipelineFactory(businessCore, dataComponent, acquisitionConfig, dataStream, dataFileArea);
                    // The null-conditional guards only against a null configParams, in which case
                    // null is passed.
                    pipelineFactory.SetDataLayerConfiguration(configParams?.DataProgramming.Configuration);
                    pipelineFactory.RawCycleFile = businessCore.RawCycleFile;

                    businessCore.PipelineFactory = pipelineFactory;
                    StartPipeline(businessCore, pipelineFactory, pipelineStatusHandler);
                }

                // update data pipeline
                var dataPipeline = _businessCore.DataPipeline;
                // In Analysis the pipeline can be stopped but not restarted or cleared;
                // LeavingAnalysisStateRule sets all three flags back to true.
                dataPipeline.IsStoppable = true;
                dataPipeline.IsRestartable = false;
                dataPipeline.IsClearable = false;

                businessCore.OnStateChanged(Model.State.Analysis);
            };
        }

        private LeavingHandler LeavingAnalysisStateRule(DataFileArea dataFileArea)
        {
            return arg =>
            {
                var dataPipeline = _businessCore.DataPipeline;
                dataPipeline.IsStoppable = true;
                dataPipeline.IsRestartable = true;
                dataPipeline.IsClearable = true;
                // Resets the same data file area that the entering rule passed to the analysis
                // pipeline factory.
                dataFileArea.ResetDataFileSourceLocalInformation();
            };
        }

        private static EnteringHandler EnteringCalibrationStateRule(
            Func<bool> shouldManipulatePipeline,
            BusinessCore businessCore,
            IDataComponent dataComponent,
            PipelineEventHandler pipelineStatusHandler,
            DataComponent.IAcquisitionConfiguration acquisitionConfig,
            IAcquisitionUnit acquisitionUnit,
            ConfigurationParameter configParams,
            IValueAccessor<bool> acquisitionConfigurationChangedDuringSetup)
        {
            return (EnteringEventArg arg) =>
            {
                // Evaluated once, so the stop and the restart below follow the same answer.
                bool mustPipelineRestartAfterTransition = shouldManipulatePipeline();
                if (mustPipelineRestartAfterTransition)
                {
                    StopPipeline(businessCore, pipelineStatusHandler);
                }

                // The device is marked as calibrating before the transfer and stays so until
                // LeavingCalibrationStateRule.
                businessCore.InternalDevices[0].IsCalibrating = true;
                TransferDataProgramming(businessCore, configParams, Model.State.Calibration);
                // Forces a full transfer on the next entry into Acquisition, even if that entry
                // comes through Setup first.
                acquisitionConfigurationChangedDuringSetup.Value = true;

                if (mustPipelineRestartAfterTransition)
                {
                    // A fresh calibration factory is created on each entry; its raw cycle file is
                    // set to null, whereas Acquisition and Analysis pass the core's file.
                    var pipelineFactory = CalibrationPipelineHelper.CreatePipelineFactory(businessCore, dataComponent, acquisitionUnit, acquisitionConfig);
                    // if trying to restart the pipeline that was stopped last time this could leed to memory reallocation, leaving the readable memory back...
                    pipelineFactory.RawCycleFile = null;

                    // Remark: pipeline should start when context group, ie data programming are set...
                    StartPipeline(businessCore, pipelineFactory, pipelineStatusHandler);
                }

                businessCore.OnStateChanged(Model.State.Calibration);
            };
        }

        private static LeavingHandler LeavingCalibrationStateRule(
            Func<bool> shouldManipulatePipeline,
            BusinessCore businessCore,
            PipelineEventHandler pipelineStatusHandler,
            IValueAccessor<BusinessSetup> calibrationBackupAccessor)
        {
            return (LeavingEventArg arg) =>
            {
                if (shouldManipulatePipeline())
                {
                    StopPipeline(businessCore, pipelineStatusHandler);
                }

                // Taken after any pipeline stop and used on the next entry into Acquisition.
                calibrationBackupAccessor.Value = ExtractBusinessSetup(businessCore);

                // Leaving
                businessCore.InternalDevices[0].IsCalibrating = false;
                // On every exit from Calibration, the calibration service is told it is done after
                // IsCalibrating is cleared.
                businessCore.InternalDevices[0].CalibrationService.Done();
            };
        }

        private static EnteringHandler EnteringSetupStateRule(BusinessCore businessCore, ConfigurationParameter configParams)
        {
            return (EnteringEventArg arg) =>
            {
                TransferDataProgramming(businessCore, configParams, Model.State.Setup);

                businessCore.OnStateChanged(Model.State.Setup);
            };
        }

        private static BusinessSetup ExtractBusinessSetup(IBusinessCore businessCore)
        {
            // Null when device 0 has no context groups; MustTransferDataProgramming treats that as
            // different from any snapshot.
            return businessCore.Devices.Items[0].ContextGroups.Count > 0 ? businessCore.ExtractSetup() : null;
        }

        /// <summary>
        /// Read once when the type is initialized; later changes to DebugOptions.LogMessageEnabled
        /// are not seen.
        /// </summary>
        private readonly static bool _sendMessages = DebugOptions.LogMessageEnabled;
        /// <summary>
        /// Shared by all builder instances; it is restarted on each transfer and read only for the
        /// timing message.
        /// </summary>
        private readonly static Stopwatch _watch = new Stopwatch();
        /// <summary>
        /// Transfers the data programming to the business core.
        /// </summary>
        /// <param name="businessCore">The business core instance.</param>
        /// <param name="newConfig">The new configuration parameters.</param>
        /// <param name="targetState">Target business core state.</param>
        private static void TransferDataProgramming(BusinessCore businessCore, ConfigurationParameter newConfig, Model.State targetState)
        {
            ConfigurationParameter currentConfiguration = businessCore.InternalDevices[0].GroupConfigurationParameter;

            // Nothing happens when the new configuration equals the current one, so neither the
            // updater nor OnDataProgrammingChanged runs.
            if (currentConfiguration != newConfig)
            {
                // Delays are recalculated on the current programming first, so the updater below
                // reads up-to-date laws from it.
                UpdateLawsInCurrentDataProgramming(businessCore);
                _watch.Restart();
                // The new configuration is updated from the current one before it is copied into
                // device 0.
                newConfig.DataProgramming.CreateUpdater().UpdateFrom(currentConfiguration.DataProgramming, businessCore);
                SwapDataProgramming(businessCore, newConfig);
                if (_sendMessages)
                {
                    DiagnosticsLibrary.SendMessage(LevelEnum.Info, $"Update data programming took {_watch.Elapsed.TotalMilliseconds} ms");
                }
                // The notification comes only after device 0 holds the new programming.
                businessCore.OnDataProgrammingChanged(targetState);
            }
        }

        /// <summary>
        /// Update delays for all PA context groups.
        /// </summary>
        private static void UpdateLawsInCurrentDataProgramming(IBusinessCore businessCore)
        {
            IDevice internalDevice = businessCore.Devices.Items[0];
            foreach (IContextGroup group in internalDevice.ContextGroups)
            {
                // Only groups that are phased-array conventional, implement IContextGroupSetter
                // and report out-of-date delays are recomputed; all other groups are left as they
                // are.
                if (group is IPhasedArrayConventionalContextGroup phasedArrayConventionalGroup
                    && group is IContextGroupSetter contextGroupSetter
                    && !contextGroupSetter.AreDelaysUpToDate
                    )
                {
                    ICommonBeamGenerationParameters groupBeamGenerationParameters = phasedArrayConventionalGroup.BeamGenerationParameters;
                    IBeamGenerator beamGenerator = internalDevice.PhasedArrayTechnology.BeamGenerator;
                    // Delays are calculated first and then applied to the group with
                    // clearCalibration set to false.
                    beamGenerator.Calculate(groupBeamGenerationParameters, calculateDelays: true);
                    beamGenerator.Configure(groupBeamGenerationParameters, phasedArrayConventionalGroup, clearCalibration: false);
                }
            }
        }
    }
}
