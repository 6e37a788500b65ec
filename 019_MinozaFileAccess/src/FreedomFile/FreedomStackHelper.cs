/*
 * Wraps an ultrasound controller and a business core so file access code can run acquisition and
 * reach the pipeline, mechanics and encoding. SetUltrasoundController supplies the state machine
 * that StartAcquisition, GoToAnalysis and CurrentState use. SetBusinessCore supplies the pipeline,
 * encoding and the first device's mechanics. The placement type given to the constructor is
 * returned only while Mechanical is null; after that it is derived from how the scan axis is
 * encoded. SetRawCycleFile hands the same raw cycle file, or null, to the pipeline and business
 * core, skipping whichever is unset.
 */
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline;
using Minoza.DataComponent;
using Minoza.FileAccess.X3File;
using Minoza.Model;
using Minoza.Model.Inspection;

namespace Minoza.FileAccess.FreedomFile
{
    internal class FreedomStackHelper
    {
        private IStateMachine _stateMachine;
        private IUltrasoundController _ultrasoundController;
        private IDataPipeline _dataPipeline;
        private readonly RawCycleDataPlacementType _dataPlacementType;
        /// <summary>
        /// Holds the same instance as BusinessCore, and both are assigned together in
        /// SetBusinessCore.
        /// </summary>
        private IBusinessCore _businessCore;

        internal IBusinessCore BusinessCore { get; private set; }

        internal IMechanical Mechanical { get; private set; }

        internal IEncoding Encoding { get; private set; }

        internal IDataPipeline DataPipeline { get { return _dataPipeline; } }

        internal IAcquisitionController AcquisitionController { get { return _ultrasoundController.AcquisitionController; } }

        internal State CurrentState { get { return _stateMachine.CurrentState; } }

        internal RawCycleDataPlacementType DataPlacementType
        {
            get
            {
                if (Mechanical == null)
                {
                    return _dataPlacementType;
                }
                // If the scan axis is mapped to the time encoder, the result is Historical; any
                // other encoder gives Positional.
                return IsBusinessDataPlacementTypeHistorical() ? RawCycleDataPlacementType.Historical : RawCycleDataPlacementType.Positional;
            }
        }

        internal FreedomStackHelper(RawCycleDataPlacementType placementType)
        {
            _dataPlacementType = placementType;
        }

        internal void SetUltrasoundController(IUltrasoundController ultrasoundController)
        {
            ultrasoundController.ThrowIfNull("UltrasoundController");
            _stateMachine = ultrasoundController.StateMachine;
            _ultrasoundController = ultrasoundController;
        }

        internal void SetBusinessCore(IBusinessCore businessCore)
        {
            businessCore.ThrowIfNull("BusinessCore");

            _businessCore = businessCore;
            // Only the first device in the list supplies Mechanical.
            var device = _businessCore.Devices.Items[0];

            _dataPipeline = _businessCore.DataPipeline;
            Mechanical = device.Mechanical;
            Encoding = _businessCore.Encoding;
            this.BusinessCore = businessCore;
        }

        internal bool IsOmniscanStackReady()
        {
            // Readiness depends only on SetBusinessCore having run; whether an ultrasound
            // controller is set is not checked.
            return BusinessCore.IsNotNull();
        }

        internal void StartAcquisition()
        {
            EnsureDataWillBeClearedWhenLoadingSetupFromAnalysisState();
            _stateMachine.StartAcquisition(false);
        }

        private void EnsureDataWillBeClearedWhenLoadingSetupFromAnalysisState()
        {
            // The pipeline is prepared only when it reports it is not clearable, and
            // StartAcquisition does this before the state machine starts.
            if (!_dataPipeline.IsClearable)
            {
                _dataPipeline.EnsureDataWillBeClearedWhenLoadingSetupFromAnalysisState();
            }
        }

        internal void GoToAnalysis()
        {
            _stateMachine.GoToAnalysis();
        }

        internal bool IsBusinessDataPlacementTypeHistorical()
        {
            // Needs Encoding, so SetBusinessCore must have run first; it compares the encoder
            // mapped to the scan axis with the time encoder identifier.
            return Encoding.AxisToEncoderMapping[EncoderAxis.Scan].Value == EncoderIdentifier.TimeEncoderIdentifier;
        }

        internal void ApplyPatchBySettingAnEmptyCollectionConfiguration()
        {
            // Replaces the pipeline's configuration with a newly created collection that has
            // nothing added to it.
            var dataPipeLine = _dataPipeline;
            var collection = dataPipeLine.CreateDataConfigurationCollection();
            dataPipeLine.SetConfigurationCollection(collection);
        }

        internal void SetRawCycleFile(IX3File x3File)
        {
            // A null x3File passes null, clearing the raw cycle file on each target that is set.
            if (DataPipeline != null)
            {
                DataPipeline.SetRawCycleFile(x3File != null ? x3File.RawCycleFile : null);
            }

            if (BusinessCore != null)
            {
                BusinessCore.RawCycleFile = x3File != null ? x3File.RawCycleFile : null;
            }
        }
    }
}
