namespace Minoza.BusinessCore
{
    /// <summary>
    /// Atomically change gate parameters
    /// </summary>
    internal interface IInternalContextGroupGate : IGate
    {
        /// <summary>
        /// Restores every gate parameter from one backup in a single call, so no partly applied
        /// gate state is left in between.
        /// </summary>
        void ApplyGateBackup(GateBackup gateBackup);

    }
}
