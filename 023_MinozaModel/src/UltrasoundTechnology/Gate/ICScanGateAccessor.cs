namespace Minoza.Model.UltrasoundTechnology.Gate
{
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Interface for accessing gates and around gate based function on CScan/RfView.
    /// </summary>
    public interface ICScanGateAccessor
    {
        /// <summary>
        /// Gets all gates per group. This collection is a collection of collection, keys from parent collection is the group IDs,
        /// each child collection is the gates of the corresponding collection.
        /// </summary>
        ICScanGateCollection<GateID> ByGroupGates
        {
            // The outer keys are group IDs and each inner collection is keyed by GateID, so
            // finding a gate takes two lookups: group first, then gate.
            get;
        }

        /// <summary>
        /// Gets the object holding the current selection.
        /// </summary>
        /// <returns>A choice property holding the current gate selection.</returns>
        IChoiceProperty<IGate> GetCurrentGateSelector();

        /// <summary>
        /// Gets the gate for a specific gate ID.
        /// </summary>
        /// <param name="gateId">The ID of the gate to get.</param>
        /// <returns>The queried gate.</returns>
        IGate GetGate(uint gateId);
    }
}
