namespace Minoza.Model.Specimen
{
    /// <summary>
    /// Specimen part type.
    /// </summary>
    public enum PartType
    {
        /// <summary>
        /// Part types for ISpecimen.PartType; CurvedPlate is a separate choice from Plate and Pipe.
        /// </summary>
        Plate,
        Bar,
        Pipe,
        CurvedPlate
    }
}
