/*
 * Holds the A-scan data source choice (Normal, Highest, Thinnest) for one business context group
 * and pushes it into the business pipeline's single-context C-scan and A-scan configurators. The
 * choice property reads and writes _dataSourceValue through GetDataSource and SetDataSource. A
 * user change reconfigures the pipeline, notifies that the model setup changed, and refreshes the
 * context selector's read-only flags. ApplySetup stores a value with _isApplyingSetup raised, so
 * none of that runs. ConfigureDataSource lets the caller reconfigure for a state, and any state
 * other than Setup forces Normal. The offered choices follow the group's technology and formation
 * type, and read-only state follows the state machine's Acquisition state.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Layout.Configuration;
using System;
using System.Collections.Generic;
using SetupEnumsConverter = Minoza.Model.File.SetupEnumsConverter;

namespace Minoza.Model.UltrasoundTechnology
{
    internal sealed class AscanDataSource : IDisposable
    {
        /// <summary>
        /// Each layout ID is paired with the group ID as the two-part key into
        /// SingleContextCScanData or SingleContextAScan; the C-scan data and B-scan A-scan lookups
        /// share 5.
        /// </summary>
        private const uint CScanDataLayoutId = 5;
        private const uint BScanAscanLayoutId = 5;
        private const uint CScanAscanLayoutId = 60;

        /// <summary>
        /// Backing store behind _dataSource. It is seeded from the setup enum in
        /// InitializeDataSource and changed only through SetDataSource.
        /// </summary>
        private DataSourceType _dataSourceValue;
        private readonly ChoiceProperty<DataSourceType> _dataSource;
        private IStateMachine _stateMachine;
        private readonly IInternalFormationSettings _formationSettings;
        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private IChoiceProperty<Gate.IThicknessSource> _thicknessSourceProperty;
        private readonly Action _notifyModelSetupChanged;
        /// <summary>
        /// True only while ApplySetup runs, so SetDataSource stores the value without reconfiguring
        /// the pipeline or raising the setup-changed callback.
        /// </summary>
        private bool _isApplyingSetup;
        /// <summary>
        /// Item list bound to _dataSource. It is refilled in place by Swap, so the property keeps
        /// observing the same list instance.
        /// </summary>
        private readonly LocalObservableList<DataSourceType> _dataSourceTypes = new LocalObservableList<DataSourceType>(null);
        private BusinessCore.IContextGroup _businessGroup;

        /// <summary>
        /// Null unless the current formation is a phased-array/conventional formation.
        /// InternalContexts is then null, which turns both configure methods into no-ops.
        /// </summary>
        private MultiElement.FormationPhasedArrayConventionalBase PhasedArrayConventionalFormation =>
            _formationSettings?.UltrasoundFormation?.Value as MultiElement.FormationPhasedArrayConventionalBase;

        private IContextCollection InternalContexts => PhasedArrayConventionalFormation?.ContextsAndGates?.Contexts;

        private uint ID => _businessGroup.ID;

        public IChoiceProperty<DataSourceType> DataSource => _dataSource;

        /// <summary>
        /// All fields are assigned before InitializeDataSource because it reads _businessGroup to
        /// compute the offered items; _stateMachine is still null, so the initial read-only flag
        /// depends only on the item count.
        /// </summary>
        public AscanDataSource(Model.Setup.Enums.DataSourceType ascanDataSource, IInternalFormationSettings formationSettings,
            IBusinessPipelineConfigurator businessPipelineConfigurator, IChoiceProperty<Gate.IThicknessSource> thicknessSourceProperty,
            Action notifyModelSetupChanged, BusinessCore.IContextGroup businessGroup)
        {
            _formationSettings = formationSettings;
            _businessPipelineConfigurator = businessPipelineConfigurator;
            _thicknessSourceProperty = thicknessSourceProperty;
            _notifyModelSetupChanged = notifyModelSetupChanged;
            _businessGroup = businessGroup;

            // An out argument lets the helper assign the readonly field; since out is by
            // reference, _dataSource is already set when the helper calls
            // UpdateDataSourceReadonly.
            InitializeDataSource(ascanDataSource, out _dataSource);
        }

        public void Dispose()
        {
            _dataSource?.Dispose();
        }

        public void OnStateChanged()
        {
            UpdateContextSelectorReadonly();
            UpdateDataSourceReadonly();
        }

        /// <summary>
        /// Storing the state machine immediately refreshes both read-only flags, which until now
        /// ignored the Acquisition state.
        /// </summary>
        public void SetStateMachine(IStateMachine stateMachine)
        {
            _stateMachine = stateMachine;
            OnStateChanged();
        }

        /// <summary>
        /// Only the pipeline gets the effective value; the stored choice is untouched. With Highest
        /// stored and state Acquisition, Normal is configured, and Highest is configured again once
        /// the state returns to Setup.
        /// </summary>
        public void ConfigureDataSource(State state, bool applyConfiguration)
        {
            var dataSource = GetApplicableDataSourceForGivenState(_dataSourceValue, state);

            if (applyConfiguration)
            {
                ConfigureAndApplyAscanDataSource(dataSource);
            }
            else
            {
                ConfigureAscanDataSource(dataSource);
            }
        }

        /// <summary>
        /// SetValue reaches SetDataSource through the delegated accessor; the flag makes that call
        /// only store the converted value.
        /// </summary>
        public void ApplySetup(Model.Setup.Enums.DataSourceType dataSource)
        {
            _isApplyingSetup = true;

            _dataSource.SetValue(SetupEnumsConverter.Convert(dataSource));

            _isApplyingSetup = false;
        }

        /// <summary>
        /// The new group changes both the ID used as configurator key and the technology/formation
        /// that decide the offered items.
        /// </summary>
        public void UpdateBusinessGroup(BusinessCore.IContextGroup group)
        {
            _businessGroup = group;

            UpdateAvailableAscanDataSources();
        }

        public void UpdateThicknessSource(IChoiceProperty<Gate.IThicknessSource> thicknessSourceProperty)
        {
            _thicknessSourceProperty = thicknessSourceProperty;
        }

        public void OnFormationTypeChanged()
        {
            UpdateAvailableAscanDataSources();
            UpdateDataSourceReadonly();
        }

        /// <summary>
        /// Phased-array groups with any formation other than Compound get all three choices. Every
        /// other combination gets only Normal, which UpdateDataSourceReadonly turns into a
        /// read-only property because the count is 1.
        /// </summary>
        private static IEnumerable<DataSourceType> GetAvailableAscanDataSources(Technology groupTechnology, FormationType formationType)
        {
            if (groupTechnology == Technology.PhasedArrayUltrasound && formationType != FormationType.Compound)
            {
                return new[]
                {
                    DataSourceType.Normal,
                    DataSourceType.Highest,
                    DataSourceType.Thinnest,
                };
            }

            return new[] { DataSourceType.Normal };
        }


        private void UpdateAvailableAscanDataSources()
        {
            var dataSources = GetAvailableAscanDataSources(_businessGroup.GroupTechnology, _businessGroup.FormationType);

            _dataSourceTypes.Swap(dataSources);
        }

        /// <summary>
        /// If the pipeline configuration is already applied, its read-only flags are cleared so the
        /// configurators accept changes, and it is applied again afterwards. If it is not applied
        /// yet, the configurators are only updated.
        /// </summary>
        private void ConfigureAndApplyAscanDataSource(DataSourceType dataSourceValue)
        {
            // Repeats the guard in ConfigureAscanDataSource so read-only flags are not cleared
            // when nothing would be configured.
            if (InternalContexts?.ContextSelector.Contexts is null)
            {
                return;
            }

            var applyAscanDataSourceConfiguration = false;

            if (_businessPipelineConfigurator.IsConfigurationApplied)
            {
                _businessPipelineConfigurator.ClearReadOnlyFlags();
                applyAscanDataSourceConfiguration = true;
            }

            ConfigureAscanDataSource(dataSourceValue);

            if (applyAscanDataSourceConfiguration)
            {
                _businessPipelineConfigurator.ApplyConfiguration();
            }
        }

        private void ConfigureAscanDataSource(DataSourceType dataSourceValue)
        {
            if (InternalContexts?.ContextSelector.Contexts is null)
            {
                return;
            }

            // The C-scan data configurator is indexed directly and used without null checks below;
            // the two A-scan configurators are looked up with ContainsKey, may be null, and are
            // then skipped via ?.
            var singleContextCscanConfigurator = _businessPipelineConfigurator.SingleContextCScanData[CScanDataLayoutId, ID];
            var singleContextBScanConfigurator = _businessPipelineConfigurator.SingleContextAScan.ContainsKey(BScanAscanLayoutId, ID)
                ? _businessPipelineConfigurator.SingleContextAScan[BScanAscanLayoutId, ID]
                : null;
            var singleContextCscanAscanConfigurator =
                _businessPipelineConfigurator.SingleContextAScan.ContainsKey(CScanAscanLayoutId, ID)
                    ? _businessPipelineConfigurator.SingleContextAScan[CScanAscanLayoutId, ID]
                    : null;

            // Highest lets the pipeline follow the context with maximum gate A amplitude. Thinnest
            // follows the context with the minimum thickness or position measure. The default
            // branch pins every configurator to the context picked in the selector.
            switch (dataSourceValue)
            {
                case DataSourceType.Highest:
                {
                    singleContextCscanAscanConfigurator?.SetAmplitudeContextTracking(
                        Gate.GateID.A, BusinessCore.Pipeline.SourceContextConfiguration.SourceCondition.Maximum);
                    singleContextBScanConfigurator?.SetAmplitudeContextTracking(
                        Gate.GateID.A, BusinessCore.Pipeline.SourceContextConfiguration.SourceCondition.Maximum);
                    singleContextCscanConfigurator.SetAmplitudeContextTracking(
                        Gate.GateID.A, BusinessCore.Pipeline.SourceContextConfiguration.SourceCondition.Maximum);
                    break;
                }
                case DataSourceType.Thinnest:
                {
                    // Without a thickness source the configurators keep whatever source they had
                    // before.
                    if (_thicknessSourceProperty.Value is null)
                    {
                        return;
                    }
                    // With two measures the pipeline tracks thickness between the Measure1 and
                    // Measure2 gate events and picks the minimum.
                    if (_thicknessSourceProperty.Value.Measure2 != null)
                    {
                        singleContextCscanAscanConfigurator?.SetThicknessSource(_thicknessSourceProperty.Value.Measure1.Gate,
                                                                             _thicknessSourceProperty.Value.Measure1.Event,
                                                                             _thicknessSourceProperty.Value.Measure2.Gate,
                                                                             _thicknessSourceProperty.Value.Measure2.Event,
                                                                             BusinessCore.Pipeline.SourceContextConfiguration.SourceCondition.Minimum);

                        singleContextBScanConfigurator?.SetThicknessSource(_thicknessSourceProperty.Value.Measure1.Gate,
                                                                           _thicknessSourceProperty.Value.Measure1.Event,
                                                                           _thicknessSourceProperty.Value.Measure2.Gate,
                                                                           _thicknessSourceProperty.Value.Measure2.Event,
                                                                           BusinessCore.Pipeline.SourceContextConfiguration.SourceCondition.Minimum);

                        singleContextCscanConfigurator.SetThicknessSource(_thicknessSourceProperty.Value.Measure1.Gate,
                                                                          _thicknessSourceProperty.Value.Measure1.Event,
                                                                          _thicknessSourceProperty.Value.Measure2.Gate,
                                                                          _thicknessSourceProperty.Value.Measure2.Event,
                                                                          BusinessCore.Pipeline.SourceContextConfiguration.SourceCondition.Minimum);
                    }
                    else
                    {
                        // With only Measure1, the single event's position is tracked instead,
                        // again taking the minimum.
                        singleContextCscanAscanConfigurator?.SetPositionSource(_thicknessSourceProperty.Value.Measure1.Gate,
                                                                            _thicknessSourceProperty.Value.Measure1.Event,
                                                                            BusinessCore.Pipeline.SourceContextConfiguration.SourceCondition.Minimum);

                        singleContextBScanConfigurator?.SetPositionSource(_thicknessSourceProperty.Value.Measure1.Gate,
                                                                          _thicknessSourceProperty.Value.Measure1.Event,
                                                                          BusinessCore.Pipeline.SourceContextConfiguration.SourceCondition.Minimum);

                        singleContextCscanConfigurator.SetPositionSource(_thicknessSourceProperty.Value.Measure1.Gate,
                                                                         _thicknessSourceProperty.Value.Measure1.Event,
                                                                         BusinessCore.Pipeline.SourceContextConfiguration.SourceCondition.Minimum);
                    }

                    break;
                }
                // Covers Normal and any other value, and is the only branch that reads the context
                // selector.
                default:
                {
                    var selectedContextId = InternalContexts.ContextSelector.Contexts.Value.ID;
                    singleContextCscanAscanConfigurator?.SetContextSourceNormal(selectedContextId);
                    singleContextBScanConfigurator?.SetContextSourceNormal(selectedContextId);
                    singleContextCscanConfigurator.SetContextSourceNormal(selectedContextId);
                    break;
                }
            }
        }

        /// <summary>
        /// Setup is the only state that honors the chosen source; Acquisition and every other state
        /// map to Normal.
        /// </summary>
        private static DataSourceType GetApplicableDataSourceForGivenState(DataSourceType expectedDataSource, State state)
        {
            return state == State.Setup ? expectedDataSource : DataSourceType.Normal;
        }

        private DataSourceType GetDataSource()
        {
            return _dataSourceValue;
        }

        private void SetDataSource(DataSourceType value)
        {
            // Stored before anything else so the later reads of _dataSource.Value, which go
            // through GetDataSource, see the new choice.
            _dataSourceValue = value;

            if (_isApplyingSetup)
            {
                return;
            }

            ConfigureAndApplyAscanDataSource(_dataSourceValue);
            _notifyModelSetupChanged();
            UpdateContextSelectorReadonly();
        }

        private void InitializeDataSource(Model.Setup.Enums.DataSourceType dataSource, out ChoiceProperty<DataSourceType> dataSourceProperty)
        {
            UpdateAvailableAscanDataSources();

            _dataSourceValue = SetupEnumsConverter.Convert(dataSource);

            // Builds a local choice property whose items are _dataSourceTypes and whose value is
            // read and written through GetDataSource and SetDataSource.
            dataSourceProperty = PropertyBuilderPool.Instance
                                              .GetLocalChoicePropertyBuilderInstance<DataSourceType>(null, nameof(InitializeDataSource))
                                              .SetAvailableItems(_dataSourceTypes)
                                              .SetValue(new DelegatedValueAccessor<DataSourceType>(GetDataSource, SetDataSource))
                                              .BuildResult(nameof(DataSource));

            UpdateDataSourceReadonly();
        }

        private void UpdateDataSourceReadonly()
        {
            // Locked during Acquisition or when at most one choice is offered; before
            // SetStateMachine only the count applies.
            _dataSource.IsReadOnly = _stateMachine?.CurrentState == State.Acquisition || _dataSourceTypes.Count <= 1;
        }

        private void UpdateContextSelectorReadonly()
        {
            if (InternalContexts is null)
            {
                return;
            }

            var isInRunState = _stateMachine != null && _stateMachine.CurrentState == State.Acquisition;

            if (InternalContexts.ContextSelector is ContextSelector contextSelector)
            {
                // Angle and VPA selection are locked while Highest or Thinnest is chosen outside
                // Acquisition, because those sources let the pipeline pick the context instead of
                // the selector. For example, Thinnest in Setup locks both, and Normal or any
                // choice during Acquisition unlocks them.
                contextSelector.IsAngleReadOnly = _dataSource.Value != DataSourceType.Normal && !isInRunState;
                contextSelector.IsVpaReadOnly = _dataSource.Value != DataSourceType.Normal && !isInRunState;
            }
        }
    }
}
