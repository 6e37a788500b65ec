/*
 * Reports whether A-scan synchronization is enabled, and updates the available synchronization
 * sources after the given gate changes.
 */
namespace Minoza.Model.UltrasoundTechnology.Gate
{
    public interface IGateSynchronizerSourceUpdater
    {
        bool IsAScanSynchronizationEnabled { get; }

        void UpdateAvailableSynchronizationSource(GateID changedGateId);
    }
}
