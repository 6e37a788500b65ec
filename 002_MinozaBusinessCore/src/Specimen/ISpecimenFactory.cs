/*
 * Creates a specimen preset as a default plate, bar or pipe.
 */
namespace Minoza.BusinessCore.Specimen
{
    public interface ISpecimenFactory
    {
        ISpecimen CreateDefaultPlate();
        ISpecimen CreateDefaultBar();
        ISpecimen CreateDefaultPipe();
    }
}
