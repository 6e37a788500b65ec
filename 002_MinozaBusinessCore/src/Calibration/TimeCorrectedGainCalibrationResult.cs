/*
 * Holds the outcome of a time-corrected gain calibration for one group and either commits it or
 * rolls the group back. The constructor snapshots the current acquisition gain and each given
 * context's curve. Apply writes the computed total gain and the per-context curves, while Cancel
 * restores the snapshots. Both wrap their writes in a data pipeline scope obtained from the
 * factory, if one was supplied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration
{
    internal class TimeCorrectedGainCalibrationResult : ITimeCorrectedGainCalibrationResult
    {
        private readonly Func<double> _generalGainAccessor;
        private readonly IReadOnlyList<IContext> _contexts;

        private double BackupGain { get; }
        private IReadOnlyList<IReadOnlySizingCurve> BackupCurves { get; }

        public IPhasedArrayConventionalContextGroup TargetGroup { get; }
        public IReadOnlyList<IContext> Contexts => _contexts;
        public IReadOnlyDictionary<uint, IReadOnlySizingCurve> Curves { get; }
        /// <summary>
        /// Read through the accessor on each access, so Apply uses the gain value current at that
        /// moment.
        /// </summary>
        public double GroupGain => _generalGainAccessor();
        public bool IsValid { get; }
        private IDataPipelineScopeFactory DataPipelineScopeFactory { get; }

        public TimeCorrectedGainCalibrationResult(bool isValid,
                                                  IPhasedArrayConventionalContextGroup group,
                                                  IReadOnlyList<IContext> contexts,
                                                  IReadOnlyDictionary<uint, IReadOnlySizingCurve> resultCurves,
                                                  Func<double> generalGainAccessor,
                                                  IDataPipelineScopeFactory dataPipelineScopeFactory)
        {
            BackupGain = group.GroupGain.AcquisitionGain.Value;
            _contexts = contexts;
            BackupCurves = contexts.Select(context => context.TimeCorrectedGainCurve.Value).ToList();

            IsValid = isValid;
            TargetGroup = group;
            Curves = resultCurves;
            _generalGainAccessor = generalGainAccessor;
            DataPipelineScopeFactory = dataPipelineScopeFactory;
        }

        public void Apply(IEnumerable<uint> contexts, bool setCalibrationState = false)
        {
            var groupCalibrationState = (CalibrationState) TargetGroup.CalibrationState;
            // Cleared first so the group is not flagged calibrated while curves are being written;
            // it is set back only when setCalibrationState is true.
            groupCalibrationState.SetTimeCorrectedGainCalibrated(false);
            using (DataPipelineScopeFactory?.GetScopeFromAccessor())
            {
                if (setCalibrationState == true)
                {
                    TargetGroup.GroupGain.HasAReferenceGain.Value = true;
                }

                TargetGroup.GroupGain.TotalGain.Value = GroupGain;

                IEnumerable<IContext> targetContexts = contexts?.Select(contextId => TargetGroup.ContextCollection[contextId]).ToList();
                // Null IDs target every context; each targeted context's ID must be a key in
                // Curves.
                foreach (IContext context in targetContexts ?? TargetGroup.ContextCollection.Values)
                {
                    context.TimeCorrectedGainCurve.Value = Curves[context.ID];
                }
            }

            if (setCalibrationState == true)
            {
                groupCalibrationState.SetTimeCorrectedGainCalibrated(true);
            }
        }

        public void Cancel()
        {
            using (DataPipelineScopeFactory?.GetScopeFromAccessor())
            {
                // Restores AcquisitionGain, whereas Apply wrote TotalGain.
                TargetGroup.GroupGain.AcquisitionGain.Value = BackupGain;

                // Backups are paired by position, so the contexts given to the constructor must
                // match ContextCollection.Values in count and order.
                var index = 0;
                foreach (IContext context in TargetGroup.ContextCollection.Values)
                {
                    context.TimeCorrectedGainCurve.Value = BackupCurves[index++];
                }
            }
        }
    }
}
