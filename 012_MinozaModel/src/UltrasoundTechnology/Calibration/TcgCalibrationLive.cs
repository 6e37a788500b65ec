/*
 * Sets up a manual TCG calibration on the acquisition pipeline with no layout, specimen, palettes
 * or gate updates, passing null for each collaborator it leaves out. Synchronisation of gate
 * position and A-scan comes from the caller.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Calibration;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    class TcgCalibrationLive : TcgCalibration
    {
        public TcgCalibrationLive(IChoiceProperty<IGroup> groupSelector, IBusinessPipelineConfigurator acquisitionBusinessPipelineConfigurator, ITimeCorrectedGain businessTimeCorrectedGain, ICalibrationService businessCalibration, bool isReadonly, bool isTcgSynchro, bool isAScanSynchro) :
            base(groupSelector, null, acquisitionBusinessPipelineConfigurator, null, businessTimeCorrectedGain, businessCalibration, null, isManual: true, isReadOnly: isReadonly,
                palettes: null, emptyCyclePublisher: null, mergedAxisUpdater: null, isPositionGateSynchro: isTcgSynchro, isAScanSynchro: isAScanSynchro, specimen: null,
                isNeedLayout: false, isNeedUpdateGate: false, isAcquisitionPipelineConfigurator: true, isEditableContextSelector: false)
        {
            // Only an editable instance selects the initial context; a read-only one keeps the
            // selector's current choice.
            if (!isReadonly)
                ContextSelector.SelectedContextID.Value = InitialContextId;
        }

        /// <summary>
        /// Left empty, so editing a sizing point moves no gate in this live variant.
        /// </summary>
        protected override void UpdateGateDisplacement(ISizingPointEditor point)
        {
        }
    }
}
