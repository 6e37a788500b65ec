/*
 * Extends the full matrix capture technology with timing for setup extraction, setup application,
 * context-group update finalization and context-group creation. Each override restarts one shared
 * stopwatch and calls the base method with the same arguments. It then passes the elapsed time to
 * the matching statistics counter and returns the base result unchanged. Recording is skipped when
 * no statistics instance is set, and also when the base call throws, since the recording line is
 * then never reached.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.DataArea;
using Minoza.BusinessCore.FullMatrixCapture.Fmc;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.Model;
using Minoza.Model.UltrasoundTechnology;
using BaseUtil.Net.Lock;

namespace Minoza.BusinessCore.Diagnostic
{
    internal class TimedFullMatrixCaptureTechnology : FullMatrixCaptureTechnology
    {
        /// <summary>
        /// Shared by all four overrides, and each of them restarts it, so a reading only covers its
        /// own call when these calls do not nest or run at the same time on one instance.
        /// </summary>
        private readonly Stopwatch _watch;

        public TimedFullMatrixCaptureTechnology(
            ConfigurationParameter groupConfigParam,
            IInternalDataFileArea dataArea,
            IDataPipelineScopeFactory dataPipelineScopeableFactory,
            Specimen.Specimen specimen,
            DeviceCapabilities deviceCapabilities,
            IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> connectors,
            ISetupChangedEventRaiser setupChangedEventRaiser,
            INotificationLock notificationLock,
            ProbeAssemblyIdentifierGenerator probeAssemblyIdentifierGenerator,
            ITfmCalculatorFactory calculatorFactory,
            BusinessToDataComponentContextIdentifierConverter contextIdConverter,
            State currentState,
            ApplicationSequencesHelper acquisitionSequencesHelper,
            Connector.IPulserVoltage pulserVoltage) :
            base(groupConfigParam, dataArea, dataPipelineScopeableFactory, specimen, deviceCapabilities, connectors, setupChangedEventRaiser, notificationLock, probeAssemblyIdentifierGenerator, calculatorFactory, contextIdConverter, currentState, acquisitionSequencesHelper, pulserVoltage)
        {
            _watch = new Stopwatch();
        }

        public override FullMatrixCaptureTechnologySetup ExtractSetup()
        {
            _watch.Restart();

            var result = base.ExtractSetup();

            // A null instance means statistics are not collected; the null-conditional call then
            // records nothing and the setup is still returned.
            var statistics = Statistics.Instance;
            statistics?.AddFmcExtractSetup(_watch.Elapsed);

            return result;
        }

        public override void ApplySetup(FullMatrixCaptureTechnologySetup newSetup)
        {
            _watch.Restart();

            base.ApplySetup(newSetup);

            Statistics.Instance?.AddFmcApplySetup(_watch.Elapsed);
        }

        /// <summary>
        /// The three flags are forwarded as given; the timing covers the whole base update whatever
        /// they select.
        /// </summary>
        public override void FinalizeContextGroupsUpdate(bool shouldCombineSettings, bool clearData, bool updateDataArea)
        {
            _watch.Restart();

            base.FinalizeContextGroupsUpdate(shouldCombineSettings, clearData, updateDataArea);

            Statistics.Instance?.AddFmcFinalizeContextGroupsUpdate(_watch.Elapsed);
        }

        /// <summary>
        /// The recorded time spans the whole base creation of the group for the given root
        /// connector and probe assembly.
        /// </summary>
        internal override TotalFocusingMethodContextGroup CreateContextGroup(GroupIdentifier groupId, ConnectorIdentifier rootConnectorIdentifier, ProbeAssemblyIdentifier probeAssemblyId)
        {
            _watch.Restart();

            var result = base.CreateContextGroup(groupId, rootConnectorIdentifier, probeAssemblyId);

            var statistics = Statistics.Instance;
            statistics?.AddFmcCreateContextGroup(_watch.Elapsed);

            return result;
        }
    }
}
