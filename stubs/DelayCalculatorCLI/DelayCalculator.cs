// Stand-in for the maker's native delay calculator (DelayCalculatorCLI.dll): the types the total
// focusing method configuration holds. Nothing calls into them from the data component.
namespace DelayCalculatorCLI
{
    public interface IPairCoefficients
    {
    }

    public enum InspectionTechnique
    {
    }
}
