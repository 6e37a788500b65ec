using Minoza.BusinessCore.FocalLaws;

namespace Minoza.BusinessCore.Calibration.Dac
{
    /// <summary>
    /// Passes DAC change notices from a parent object on to its children.
    /// </summary>
    public interface IDacChangedReporter
    {
        /// <summary>
        /// This method is meant to be the inversed implementation of the same method on the receiving interface.
        /// This implementation is here only to allow event propagation between objects constructed with their parent. For object whose creation is created from services, this will be useless because this object will have to inject its own reference to the event on the next child (still through event weak link). 
        /// (ex: IDACHandler <-> IDACController via IDacChangedReporter )
        /// </summary>
        /// <param name="isDefaultCurve">Indicates whether the DAC has been reset to a default curve.</param>
        void OnDacChanged(bool isDefaultCurve);
    }
}
