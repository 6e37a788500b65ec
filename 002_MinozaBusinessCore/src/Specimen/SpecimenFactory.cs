using Minoza.Model.Specimen;

namespace Minoza.BusinessCore.Specimen
{
    public class SpecimenFactory : ISpecimenFactory
    {
        public ISpecimen CreateDefaultPlate()
        {
            // Default parts are editable: the model sets their dimensions and material.
            return new Specimen(PartType.Plate, false);
        }

        public ISpecimen CreateDefaultBar()
        {
            return new Specimen(PartType.Bar, false);
        }

        public ISpecimen CreateDefaultPipe()
        {
            return new Specimen(PartType.Pipe, false);
        }
    }
}
