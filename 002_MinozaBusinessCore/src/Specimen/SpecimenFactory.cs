using Minoza.Model.Specimen;

namespace Minoza.BusinessCore.Specimen
{
    public class SpecimenFactory : ISpecimenFactory
    {
        public ISpecimen CreateDefaultPlate()
        {
            // Default parts are built without the allowed-boundaries observer, so a fresh plate,
            // bar or pipe carries no boundary tracking.
            return new Specimen(PartType.Plate);
        }

        public ISpecimen CreateDefaultBar()
        {
            return new Specimen(PartType.Bar);
        }

        public ISpecimen CreateDefaultPipe()
        {
            return new Specimen(PartType.Pipe);
        }
    }
}
