/*
 * Snapshots a conventional context group's acquisition gain and A-scan window timing at
 * construction so that Apply can later put the window back; the saved gain is only exposed through
 * GroupGain and is not restored by Apply.
 */
using Minoza.BusinessCore.Programming;

namespace Minoza.BusinessCore.Calibration
{
    internal class ContextGroupBackup
    {
        private readonly double _gain;
        private readonly double _ascanStart;
        private readonly double _ascanRange;
        private readonly int _scaleFactor;
        private readonly uint _fixedSamplingRatio;
        private readonly AScanWindowForGroup _aScanWindow;

        public double GroupGain => _gain;

        public ContextGroupBackup(IContextGroup group)
        {
            // Other group kinds leave every field at its default, so Apply does nothing and
            // GroupGain reads 0.
            if (!(group is IPhasedArrayConventionalContextGroup convCtxGrp))
            {
                return;
            }

            _aScanWindow = convCtxGrp.AScanWindow as AScanWindowForGroup;
            if (_aScanWindow == null)
            {
                throw new System.InvalidOperationException($"Cannot have invalid AScanWindow.");
            }
            _gain = group.GroupGain.AcquisitionGain.Value;
            _ascanStart = _aScanWindow.StartInTime.Value;
            _ascanRange = _aScanWindow.RangeInTime.Value;
            _scaleFactor = _aScanWindow.ScaleFactor;
            _fixedSamplingRatio = _aScanWindow.FixedSamplingRatio;
        }

        public void Apply()
        {
            if (_aScanWindow == null)
            {
                return;
            }
            // A zero ratio means none was fixed, so the window is restored from the scale factor;
            // otherwise the fixed ratio is reapplied.
            if (_fixedSamplingRatio == 0)
            {
                _aScanWindow.SetInTime(_ascanStart, _ascanRange, _scaleFactor, (IDataLayerAScanConfiguration)null);
            }
            else
            {
                _aScanWindow.SetInTimeWithFixedSamplingRatio(_ascanStart, _ascanRange, _fixedSamplingRatio, /*configuration*/null);
            }
        }
    }
}
