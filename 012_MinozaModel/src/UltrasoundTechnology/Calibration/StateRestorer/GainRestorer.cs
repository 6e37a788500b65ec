/*
 * Snapshots a group's total gain when constructed and writes that same value back on Restore, so
 * the gain restored is the one from creation time, not from later.
 */
namespace Minoza.Model.UltrasoundTechnology.Calibration.StateRestorer
{
    public sealed class GainRestorer : Minoza.Model.Tool.IStateRestorer
    {
        private readonly IGroup _group;
        private readonly double _gain;

        public GainRestorer(IGroup group)
        {
            _group = group;
            _gain = _group.AmplitudeSettings.TotalGain.Value;
        }

        public void Restore()
        {
            _group.AmplitudeSettings.TotalGain.Value = _gain;
        }
    }
}
