/*
 * Specializes the time-corrected gain curve editor for live use. It forwards the group selector,
 * pipeline configurator, gain and calibration services and the two synchro flags to the base,
 * passes null for the gate editor and saved context, then selects the initial context.
 */
using Minoza.BusinessCore.Calibration;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.UltrasoundTechnology.Sizing;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    internal class TimeCorrectedGainCurveEditorLive : TimeCorrectedGainCurveEditor
    {
        public TimeCorrectedGainCurveEditorLive(IChoiceProperty<IGroup> groupSelector, IBusinessPipelineConfigurator acquisitionBusinessPipelineConfigurator,
            ITimeCorrectedGain businessTimeCorrectedGain, ICalibrationService businessCalibration,
            bool isTcgSynchro, bool isAScanSynchro)
            : base(groupSelector, sourceGateEditor: null, acquisitionBusinessPipelineConfigurator, savedContext: null, businessTimeCorrectedGain, businessCalibration, null, true, null, null, null,
                isTcgSynchro, isAScanSynchro, null, false, false, true, false)
        {
            // Runs after the base constructor, so ContextSelector and InitialContextId already
            // come from the base.
            ContextSelector.SelectedContextID.Value = InitialContextId;
        }


        /// <summary>
        /// Empty override, so no gate displacement update is done here for the given point.
        /// </summary>
        protected override void UpdateGateDisplacement(ISizingPointEditor point)
        {

        }
    }
}
