namespace Minoza.Model.UltrasoundTechnology.Gate
{
    /// <summary>
    /// Is a delegate for asking if a gate is enable. 
    /// </summary>
    /// <param name="gateId">The gate iD.</param>
    /// <returns>Returns a boolean value to indicate if the gate is enable.</returns>
    public delegate bool IsGateEnabledDelegate(GateID gateId);
}
