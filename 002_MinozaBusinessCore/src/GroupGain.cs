using BaseUtil.Net.Lock;
using BaseUtil.Net.Interval;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// user access class
    /// </summary>
    public class GroupGain : BaseGroupGain
    {
        /// <summary>
        /// Gain steps are 0.1 dB, matching the rounding applied when sizing converts to TCG gain.
        /// </summary>
        private const double GainResolution = 0.1;

        private readonly IDgsUpdater _dgsUpdater;

        private bool _hasReferenceGainValue;

        private Programming.IDataLayerAScanConfiguration AScanConfiguration => ConfigurationParameter?.DataProgramming.Configuration.AScan;

        /// <summary>
        /// Gain limits come from the data layer for this group and are fetched once at
        /// construction.
        /// </summary>
        public GroupGain(ConfigurationParameter configParams, GroupIdentifier groupIdentifier,  INotificationLock notificationLock, Model.State currentState, IDgsUpdater dgsUpdater) : base(
                configParams.DataProgramming.GetGainLimits(groupIdentifier).LowerBoundary,
                configParams.DataProgramming.GetGainLimits(groupIdentifier).UpperBoundary, GainResolution, notificationLock, configParams, groupIdentifier, currentState)
        {
            _dgsUpdater = dgsUpdater;
            _hasReferenceGainValue = false;
        }


        /// <summary>
        /// Apply the data to SoftGain and AdjustmentGain
        /// </summary>
        public void ApplySetup(Setup.ContextGroupSetup newSetup)
        {
            // In offline mode the soft gain is also cached in the A-scan configuration, so the
            // programmed configuration holds it without hardware.
            base.ApplySetup(newSetup, ConfigurationParameter);

            if (ConfigurationParameter.DataProgramming.ProgrammingMode == Programming.ProgrammingMode.Offline)
            {
                AScanConfiguration?.SetCachedSoftGain(GroupIdentifier, SoftGain.Value);
            }          
        }

        /// <summary>
        /// method defined by child class
        /// can be different regarding the choosen technique
        /// ex: Phased array, Conventional...
        /// </summary>
        protected override double GetAcquisitionGain()
        {
            // The programmed gain includes DeltaVt, so it is subtracted here to give the
            // acquisition gain.
            return GetProgrammedGain() - base.DeltaVt;
        }

        /// <summary>
        /// method defined by child class
        /// can be different regarding the choosen technique
        /// ex: Phased array, Conventional...
        /// </summary>
        protected override void SetAcquisitionGain(double totalGain)
        {
            // The gain is read back before and after programming because the data layer may adjust
            // the requested value. Only a real change of more than 0.01 dB raises the acquisition
            // notification.
            var previouslySetGain = AScanConfiguration.GetGain(GroupIdentifier);
            ProgramGain(totalGain, DeltaVt);
            var setGain = AScanConfiguration.GetGain(GroupIdentifier);

            var gainChanged = !BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(previouslySetGain, setGain, 0.01);
            
            // The Acquisition gain is getting incremented when HasAReferenceGainValue is false
            // This has to be notified as changed
            if (HasAReferenceGain.Value)
            {
                NotifyTotalGainValueChanged();
                NotifyAdjustmentGainValueChanged();
            }
            else if (gainChanged)
            {
                NotifyAcquisitionGainValueChanged();
            }          
        }

        /// <summary>
        /// method defined by child class
        /// can be different regarding the choosen technique
        /// ex: Phased array, Conventional...
        /// </summary>
        protected override void InternalSetHasReferenceGain(bool value)
        {
            _hasReferenceGainValue = value;
        }

        /// <summary>
        /// method defined by child class
        /// can be different regarding the choosen technique
        /// ex: Phased array, Conventional...
        /// </summary>
        protected override bool GetHasReferenceGain()
        {
            return _hasReferenceGainValue;
        }

        /// <summary>
        /// method defined by child class
        /// can be different regarding the choosen technique
        /// ex: Phased array, Conventional...
        /// </summary>
        protected override void ProgramGain(double gain, double deltaVt)
        {
            // The inverse of GetAcquisitionGain: DeltaVt is added back when programming.
            AScanConfiguration.SetGain(GroupIdentifier, gain + deltaVt);
        }

        /// <summary>
        /// method defined by child class
        /// can be different regarding the choosen technique
        /// ex: Phased array, Conventional...
        /// </summary>
        protected override void ProgramSoftGain(double gain)
        {
            Diagnostics.DiagnosticsLibrary.SendMessage(Diagnostics.Model.LevelEnum.Info, $"ProgramSoftGain {gain}");
            AScanConfiguration.SetSoftGain(GroupIdentifier, gain);
        }

        protected override double GetProgrammedGain()
        {
            // Before configuration exists, the gain reads as 0 instead of throwing.
            if (AScanConfiguration == null)
                return 0;

            return AScanConfiguration.GetGain(GroupIdentifier);
        }

        /// <summary>
        /// Is HasReferenceGain read-only
        /// Depends on the children class implementation
        /// </summary>
        protected override bool HasReferenceGainReadonly()
        {
            // The reference gain flag can only be changed outside acquisition.
            return State == Model.State.Acquisition;
        }

        /// <summary>
        /// Is AcquisitionGain read-only
        /// Depends on the children class implementation
        /// </summary>
        protected override bool AcquisitionGainReadonly()
        {
            return false;
        }

        protected override bool TotalGainReadOnly()
        {
            return false;
        }

        protected override bool AdjustmentGainReadOnly()
        {
            return false;
        }

        protected override void SetAdjustmentGain(double value)
        {
            base.SetAdjustmentGain(value);
            RecalculateDgs();
        }

        /// <summary>
        /// Online, the total gain is programmed as hardware gain. Offline, it is stored as soft
        /// gain and the adjustment gain is notified. In both cases DGS is recalculated afterwards,
        /// because it depends on the gain.
        /// </summary>
        protected override void SetTotalGain(double value)
        {
            if (IsProgrammingModeOnline())
            {
                SetAcquisitionGain(value);
            }
            else
            {
                double newSoftGain = CalculateSoftGain(value);
                base.SetSoftGainInternalAndNotifyAdjustmentGain(newSoftGain);
                ProgramSoftGain(SoftGain.Value);
            }
            RecalculateDgs();
        }

        protected override SimpleInterval<double> GetGainLimits()
        {
            return ConfigurationParameter.DataProgramming.GetGainLimits(GroupIdentifier);
        }

        private void RecalculateDgs()
        {
            _dgsUpdater?.RecalculateDgs();
        }
    }
}
