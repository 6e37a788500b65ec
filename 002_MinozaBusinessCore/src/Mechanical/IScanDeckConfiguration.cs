namespace Minoza.BusinessCore.Mechanical
{
    /// <summary>
    /// Scan deck settings: the index step and the step window around it, with their limits.
    /// </summary>
    public interface IScanDeckConfiguration
    {
        float IndexStep { get; }
        float MinimumIndexStep { get; }
        float MaximumIndexStep { get; }

        float StepWindow { get; }
        float MinimumStepWindow { get; }
        float MaximumStepWindow { get; }
    }
}
