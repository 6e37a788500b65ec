/*
 * Captures the calibration-related state of the currently selected group as a composite restorer
 * so it can be rolled back later. Backup returns null when nothing is selected. Otherwise it
 * always includes a selection restorer. It adds the correction-type and all-groups restorers only
 * for formations that are neither TFM nor conventional TOFD, and adds a gate restorer whenever the
 * selection has gates.
 */
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Calibration.StateRestorer;
using System;
using Minoza.Model.UltrasoundTechnology.SingleElement;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    internal class CalibrationStateBackupAndRestore : IStateBackuper
    {
        private readonly IGroups _groups;
        public CalibrationStateBackupAndRestore(IGroups groups)
        {
            _groups = groups;
        }

        public IStateRestorer Backup()
        {
            var currentSelection = _groups.CurrentSelection;
            // Callers get null here, not an empty composite, so they must check before calling
            // Restore.
            if (currentSelection.Value == null) return null;

            var isStaticGateFormationType = (currentSelection.Value.FormationSettings.Type.Value == FormationType.TotalFocusingMethod);
            var isConventionnalAndTofd = (currentSelection.Value.FormationSettings.Type.Value == FormationType.Conventional && currentSelection.Value.FormationSettings.Conventional.Value.InspectionTechnique.Value == InspectionTechnique.Tofd);

            var stateRestorer = new StateRestorerComposite
            {
                new CurrentSelectionRestorer(currentSelection)
            };

            // TFM formations (which have no ultrasound formation) and conventional TOFD skip the
            // correction type and all-groups backup.
            if (!isStaticGateFormationType && !isConventionnalAndTofd)
            {
                // This branch runs only for formations that are neither TFM nor conventional TOFD,
                // so UltrasoundFormation.Value is read without a null check.
                var manualCorrection = new UltrasoundCorrectionTypePropertyRestorer(currentSelection.Value.FormationSettings.UltrasoundFormation.Value.AScanWindow.UltrasoundCorrectionType);
                stateRestorer.Add(manualCorrection);

                var allGroupsAsc = new GroupsRestorer(_groups);
                stateRestorer.Add(allGroupsAsc);
            }

            // This check reads CurrentSelection again rather than the local, and the
            // null-conditional keeps it from throwing if Value is null.
            if (_groups.CurrentSelection.Value?.Gates != null)
            {
                var gateBackup = new GatePropertyRestorer(_groups.CurrentSelection.Value);
                stateRestorer.Add(gateBackup);
            }

            return stateRestorer;
        }
    }
}
